/*
 * Records, in server time, when the daily deal popup was seen, and sets the daily deal city visit
 * count back to zero.
 */
namespace fenlevio.application
{
    public class MarkDailyDealPopupAsSeenTransaction : BaseProgressTransaction
    {
        private readonly IDateTimeService _dateTimeService;

        public MarkDailyDealPopupAsSeenTransaction(IDateTimeService dateTimeService)
        {
            _dateTimeService = dateTimeService;
        }

        public override void Execute(UserProgress progress)
        {
            var dailyDealProgress = progress.dailyDealProgress;
            // This uses the server clock, the same one
            // IncrementVisitedCityMapWithDailyDealTransaction reads for its day comparison.
            dailyDealProgress.lastTimeDailyDealPopupSeen =
                _dateTimeService.Now(DateTimeType.Server);

            dailyDealProgress.cityVisits = 0; // Reset city visits
        }
    }
}
