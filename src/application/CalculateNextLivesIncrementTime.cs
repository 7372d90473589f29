using System;
using fenlevio.foundation;

namespace fenlevio.application
{
    /// <summary>
    /// Returns when the next life should be granted after startTime, taking the double life refill
    /// event into account.
    /// </summary>
    public class CalculateNextLivesIncrementTime : BaseCommand
    {
        [Inject]
        protected ConfigService _configService;

        [Inject]
        protected ITimedEventsService _timedEventsService;

        public CalculateNextLivesIncrementTime()
        {
        }

        /// <summary>
        /// This command is designed to deal with the lives recovery time overlapping a DoubleLifeRefill Timed Event.
        /// It handles this by adjusting the next life incrementation time differently depending on if the
        /// increment/recovery time would start in or outside of the "Double Lives" event, and if it starts outside,
        /// if the time recovery would overlap the Double Lives Event.
        /// </summary>
        public DateTime Execute (DateTime startTime)
        {
            LivesConfig config = _configService.GetConfig<LivesConfig>();
            int incrementTimeIntervalSeconds = config.incrementTimeIntervalSeconds;
            DateTime timeAfterIncrementTime = startTime.AddSeconds(incrementTimeIntervalSeconds);

            TimedEvent eventAtStartTime = _timedEventsService.GetActiveEvent(TimedEventConstants.ParallelTimedEventsTrack.Small, startTime);
            bool eventActiveForStartTime = eventAtStartTime != null && eventAtStartTime.Type == TimedEventConstants.Type.DoubleLifeRefill;

            if (eventActiveForStartTime)
            {
                // When the event is already running at the start, the whole wait is halved, for
                // example 1800 s becomes 900 s.
                int faster = incrementTimeIntervalSeconds / 2;
                return startTime.AddSeconds(faster);
            }

            TimedEvent eventAtEndTime = _timedEventsService.GetActiveEvent(TimedEventConstants.ParallelTimedEventsTrack.Small, timeAfterIncrementTime);
            bool eventActiveForEndTime = eventAtEndTime != null && eventAtEndTime.Type == TimedEventConstants.Type.DoubleLifeRefill;

            if (eventActiveForEndTime)
            {
                // Only the part of the wait that falls inside the event runs at double speed. With
                // a 1800 s interval and an event that begins 600 s before the normal end, the
                // result is 1800 - 600/2 = 1500 s.
                double secondsUntilDoubleEventRefillRuns = (timeAfterIncrementTime - eventAtEndTime.startDate).TotalSeconds;
                double fastSeconds = incrementTimeIntervalSeconds - secondsUntilDoubleEventRefillRuns / 2;
                return startTime.AddSeconds(fastSeconds);
            }

            // An event that begins and ends entirely inside the wait is not checked, since only
            // the start and end times are looked at.
            return timeAfterIncrementTime;
        }
    }
}
