/*
 * Sets the daily rewards last claim time back to DateTime.MinValue and leaves the day counter
 * unchanged.
 */
using System;

namespace fenlevio.application
{
    public class ResetDailyRewardsLastClaimTimeTransaction : BaseInventoryTransaction
    {
        public ResetDailyRewardsLastClaimTimeTransaction()
        {
        }

        public override void Execute(UserInventory inventory)
        {
            inventory.dailyRewardsInventory.lastClaimServerTime = DateTime.MinValue;
        }
    }
}
