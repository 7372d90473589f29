/*
 * Records, in server time, when the daily deal shop was seen, and sets the daily deal city visit
 * count back to zero.
 */
namespace fenlevio.application
{
    public class MarkDailyDealShopAsSeenTransaction : BaseProgressTransaction
    {
        private readonly IDateTimeService _dateTimeService;

        public MarkDailyDealShopAsSeenTransaction(IDateTimeService dateTimeService)
        {
            _dateTimeService = dateTimeService;
        }

        public override void Execute(UserProgress progress)
        {
            var dailyDealProgress = progress.dailyDealProgress;
            // This uses the server clock, like the popup transaction, so both seen times share one
            // time base.
            dailyDealProgress.lastTimeDailyDealSeen =
                _dateTimeService.Now(DateTimeType.Server);

            dailyDealProgress.cityVisits = 0; // Reset city visits
        }
    }
}
