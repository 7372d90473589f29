/*
 * Event badge provider that only chooses the Offer track of parallel timed events for its base
 * class.
 */
using JetBrains.Annotations;
using fenlevio.application;
using static fenlevio.application.TimedEventConstants;

namespace fenlevio.city
{
    [UsedImplicitly]
    public class OfferEventNotificationCountProvider : BaseEventNotificationCountProvider
    {
        protected override ParallelTimedEventsTrack Track => ParallelTimedEventsTrack.Offer; 
    }
}
