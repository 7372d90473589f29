/*
 * Sets the daily rewards day counter to a given value, unlike
 * AdvanceDailyRewardProgressTransaction, which increments it and stamps a claim time.
 */
namespace fenlevio.application
{
    public class SetDailyRewardsDayCounterTransaction : BaseInventoryTransaction
    {
        private readonly int _dayCounter;

        public SetDailyRewardsDayCounterTransaction(int dayCounter)
        {
            _dayCounter = dayCounter;
        }

        public override void Execute(UserInventory inventory)
        {
            inventory.dailyRewardsInventory.dayCounter = _dayCounter;
        }
    }
}
