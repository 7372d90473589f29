/*
 * Base class for small-track timed events that track nothing themselves. They never complete, have
 * no uncollected rewards, missions or hat reward, report 0 progress, return empty preview text and
 * do not support preview. Subclasses only need to supply the abstract Type.
 */
using JetBrains.Annotations;

namespace fenlevio.application
{
    public abstract class SmallTimedEvent : TimedEvent
    {
        protected SmallTimedEvent()
            : base()
        {
        }

        public override TimedEventConstants.ParallelTimedEventsTrack Track
        {
            get { return TimedEventConstants.ParallelTimedEventsTrack.Small; }
        }

        public override bool IsComplete()
        {
            return false;
        }

        [CanBeNull]
        public override TimedEventRewards GetFirstUncollectedReward()
        {
            return null;
        }

        public override int GetProgressPercentForTracking()
        {
            return 0;
        }

        public override string GetLocalizedPreviewDescriptionText()
        {
            return string.Empty;
        }

        [CanBeNull]
        public override fenlevio.city.Mission CreateMission(int bucket, int priority)
        {
            return null;
        }

        public override bool HasHatReward()
        {
            return false;
        }

        public override bool SupportsPreview()
        {
            return false;
        }
    }
}
