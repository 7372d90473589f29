/*
 * Stores the given time as the time of the last daily deal purchase, using the caller's time
 * rather than the clock.
 */
using System;

namespace fenlevio.application
{
    public class SetTimeOfDailyDealPurchaseTransaction : BaseProgressTransaction
    {
        private readonly DateTime _dailyDealPurchaseTime;

        public SetTimeOfDailyDealPurchaseTransaction(DateTime dailyDealPurchaseTime)
        {
            _dailyDealPurchaseTime = dailyDealPurchaseTime;
        }

        public override void Execute(UserProgress progress)
        {
            var dailyDealProgress = progress.dailyDealProgress;
            dailyDealProgress.lastTimeOfPurchase = _dailyDealPurchaseTime;
        }
    }
}
