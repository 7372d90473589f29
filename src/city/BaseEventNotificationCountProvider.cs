/*
 * Computes a 0-or-1 badge count for one parallel timed-event track, which each subclass chooses by
 * overriding Track. The base class calls UpdateNotificationCount from Update and fires its change
 * signal when the value differs. With an active event, the count is 1 when the event is not yet
 * marked started or, for competitions, when the competition resource amount exceeds the last-seen
 * amount, except on the Small track. With no active event, it is 1 when any expired competition
 * event still has unclaimed rewards.
 */
using fenlevio.application;

namespace fenlevio.city
{
    public abstract class BaseEventNotificationCountProvider : BaseNotificationCountProvider
    {
        [Inject]
        protected ITimedEventsService _timedEventsService;
        [Inject]
        protected IDateTimeService _dateTimeService;

        /// <summary>
        /// Chooses which parallel track is queried, and is read again for the Small-track
        /// exclusion.
        /// </summary>
        protected abstract TimedEventConstants.ParallelTimedEventsTrack Track { get; }

        protected override int UpdateNotificationCount()
        {
            // The active event is looked up at server time, not device time.
            TimedEvent currentTimedEvent = _timedEventsService.GetActiveEvent(Track, _dateTimeService.Now(DateTimeType.Server));

            bool hasNewTimedEvent = false;
            bool hasPendingTimeEventRewards = false;
            
            if (currentTimedEvent != null)
            {
                bool hasUnclaimedCompetitionResources = false;
                if (currentTimedEvent.Type == TimedEventConstants.Type.Competition)
                {
                    ITimedEventCompetitionProgressReadonly competitionProgress = currentTimedEvent.progress.GetCompetitionProgress();
                    int competitionResourceAmount = competitionProgress.GetCompetitionResourceAmount();
                    int lastSeenCompetitionResourceAmount = competitionProgress.GetLastSeenCompetitionResourceAmount();
                    // For example, an amount of 12 against a last-seen 10 gives true; 10 against
                    // 10 gives false.
                    hasUnclaimedCompetitionResources = competitionResourceAmount > lastSeenCompetitionResourceAmount;
                }
                // The Small track never reports a new event, even when it is unstarted or has new
                // competition resources.
                hasNewTimedEvent =
                    (!currentTimedEvent.progress.IsMarkedAsStarted() || hasUnclaimedCompetitionResources)
                    && Track != TimedEventConstants.ParallelTimedEventsTrack.Small;
            }
            else
            {
                // Expired events are scanned only when no event is active on this track, so
                // pending rewards do not raise the badge while an event runs.
                var expiredTimedEvents = _timedEventsService.GetExpiredEvents();
                for (int i = 0; i < expiredTimedEvents.Count; i++)
                {
                    TimedEvent expiredTimedEvent = expiredTimedEvents[i];
                    if(expiredTimedEvent.Type == TimedEventConstants.Type.Competition)
                    {
                        // Once the flag is set, later iterations cannot clear it.
                        if (expiredTimedEvent.HasUnclaimedRewards())
                        {
                            hasPendingTimeEventRewards = true;
                        }
                    }
                }
            }

            // The result is capped at 1, however many conditions or expired events apply.
            return !hasNewTimedEvent && !hasPendingTimeEventRewards ? 0:1;
        }
    }
}
