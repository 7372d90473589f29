/*
 * Event badge provider that only chooses the Gameplay track of parallel timed events for its base
 * class.
 */
using JetBrains.Annotations;
using fenlevio.application;
using static fenlevio.application.TimedEventConstants;

namespace fenlevio.city
{
    [UsedImplicitly]
    public class GameplayEventNotificationCountProvider : BaseEventNotificationCountProvider
    {
        protected override ParallelTimedEventsTrack Track => ParallelTimedEventsTrack.Gameplay;
    }
}
