/*
 * Records the current server time as the moment the daily deal was last seen, writing it into the
 * progress object passed to Execute.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class SetLastTimeDailyDealSeenTransaction : BaseProgressTransaction
    {
        private readonly IDateTimeService _dateTimeService;

        public SetLastTimeDailyDealSeenTransaction(IDateTimeService dateTimeService)
        {
            _dateTimeService = dateTimeService;
        }

        public override void Execute(UserProgress progress)
        {
            DailyDealProgress dailyDealProgress = progress.dailyDealProgress;
            dailyDealProgress.lastTimeDailyDealSeen = _dateTimeService.Now(DateTimeType.Server);
        }
    }
}
