/*
 * Stores a time supplied by the caller as the daily challenge's refresh time; no clock is read
 * here.
 */
using System;
using fenlevio.city;

namespace fenlevio.application
{
    public class SetDailyChallengeRefreshTimeTransaction : BaseInventoryTransaction
    {
        private readonly DateTime _time;
        public SetDailyChallengeRefreshTimeTransaction(DateTime time)
        {
            _time = time;
        }
        public override void Execute(UserInventory inventory)
        {
            inventory.dailyChallengeModel.refreshTime = _time;
        }
    }
}
