/*
 * Counts the city map visits made on the current server day for the daily deal, and starts the
 * count over when the day changes.
 */
namespace fenlevio.application
{
    public class IncrementVisitedCityMapWithDailyDealTransaction : BaseProgressTransaction
    {
        private readonly IDateTimeService _dateTimeService;
        private readonly DailyDealQueries _dailyDealQueries;

        public IncrementVisitedCityMapWithDailyDealTransaction(IDateTimeService dateTimeService, DailyDealQueries dailyDealQueries)
        {
            _dateTimeService = dateTimeService;
            _dailyDealQueries = dailyDealQueries;
        }

        public override void Execute(UserProgress progress)
        {
            var dailyDealProgress = progress.dailyDealProgress;

            var now = _dateTimeService.Now(DateTimeType.Server);
            // Both timestamps go through GetDayIndex, so the comparison is between days and not
            // between exact moments.
            var nowIndex = _dailyDealQueries.GetDayIndex(now);
            var lastSeenIndex = _dailyDealQueries.GetDayIndex(dailyDealProgress.lastTimeIncrementedCityVisits);

            // On the same day the count goes up by one, e.g. 2 becomes 3. Any other day index
            // starts the count over at 1, because this visit is the first one of the new day.
            if (nowIndex == lastSeenIndex)
            {
                dailyDealProgress.cityVisits++;
            }
            else
            {
                dailyDealProgress.cityVisits = 1;
            }

            // Stores the time of this visit so the next call can tell whether it falls on the same
            // day.
            dailyDealProgress.lastTimeIncrementedCityVisits = _dateTimeService.Now(DateTimeType.Server);
        }
    }
}
