/*
 * Records a daily reward claim by stamping the server time and advancing the day counter.
 */
namespace fenlevio.application
{
    public class AdvanceDailyRewardProgressTransaction : BaseInventoryTransaction
    {
        private readonly IDateTimeService _dateTimeService;

        public AdvanceDailyRewardProgressTransaction(IDateTimeService dateTimeService)
        {
            _dateTimeService = dateTimeService;
        }

        public override void Execute(UserInventory inventory)
        {
            DailyRewardsInventory dailyRewardsInventory = inventory.dailyRewardsInventory;

            // Both fields change only when server time is available. Otherwise an error is logged
            // and the inventory is left as it was, so the counter and the claim time stay in step.
            if (_dateTimeService.IsServerTimeInitialized())
            {
                dailyRewardsInventory.lastClaimServerTime = _dateTimeService.Now(DateTimeType.Server);
                dailyRewardsInventory.dayCounter++;
            }
            else
            {
                SBDebug.LogError("Attempting to advance daily reward progress when servertime not initialized.");
            }
        }
    }
}
