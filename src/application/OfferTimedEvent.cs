/*
 * Models an offer timed event on the offer track, where completion means the offer was purchased.
 * The segment stored in progress picks which offer id in the offer config applies. The event
 * creates no mission, has no uncollected rewards and supports no preview, but it reports a hat
 * reward.
 */
using JetBrains.Annotations;

namespace fenlevio.application
{
    public class OfferTimedEvent : TimedEvent
    {
        public OfferTimedEvent()
        {
        }

        public override TimedEventConstants.Type Type
        {
            get { return TimedEventConstants.Type.Offer; }
        }

        public override TimedEventConstants.ParallelTimedEventsTrack Track
        {
            get { return TimedEventConstants.ParallelTimedEventsTrack.Offer; }
        }

        public override bool IsComplete()
        {
            ITimedEventOfferProgressReadonly offerProgress = progress.GetOfferProgress();
            return offerProgress.HasPurchasedOffer();
        }

        [CanBeNull]
        public override TimedEventRewards GetFirstUncollectedReward()
        {
            return null;
        }

        public override int GetProgressPercentForTracking()
        {
            // Tracking progress has only two values: 100 once the offer is purchased, otherwise 0.
            return IsComplete() ? 100 : 0;
        }

        public override string GetLocalizedPreviewDescriptionText()
        {
            // Logs an error because this event type has no preview, as SupportsPreview returning
            // false also states.
            SBDebug.LogError("Preview not supported for offer events");
            return string.Empty;
        }

        [CanBeNull]
        public override fenlevio.city.Mission CreateMission(int bucket, int priority)
        {
            return null;
        }

        public string GetOfferId()
        {
            ITimedEventOfferProgressReadonly offerProgress = progress.GetOfferProgress();
            // Throws UnityException until a segment is assigned.
            // DetermineTimedEventOfferSegmentCommand is what stores the segment.
            if (!offerProgress.IsAssignedToSegment())
            {
                throw new UnityEngine.UnityException("Unable to provide offer id: Offer event is not assigned to segment yet: " + id);
            }
            return config.offerConfig.GetOfferIdForSegmentId(offerProgress.GetUserSegmentId());
        }

        public override bool HasHatReward()
        {
            return true;
        }

        public override bool SupportsPreview()
        {
            return false;
        }
    }
}
