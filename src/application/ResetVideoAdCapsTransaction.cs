/*
 * Sets when the video ad caps next reset, then has the video ads inventory clear its daily
 * counters through ResetDailyCounters.
 */
using System;

namespace fenlevio.application
{
    public class ResetVideoAdCapsTransaction : BaseInventoryTransaction
    {
        private readonly DateTime _nextResetTime;

        public ResetVideoAdCapsTransaction(DateTime nextResetTime)
        {
            _nextResetTime = nextResetTime;
        }
        public override void Execute(UserInventory inventory)
        {
            inventory.videoAdsInventory.nextVideoAdCapsResetTime = _nextResetTime;
            inventory.videoAdsInventory.ResetDailyCounters();
        }
    }
}
