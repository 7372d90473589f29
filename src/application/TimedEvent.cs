/*
 * Abstract base for timed events. It holds the id, the start and end dates, the config and
 * read-only progress that subclasses read. Its time helpers work from a UTC now passed in by the
 * caller. IsActive relies on IsExpired, which combines the end date, an explicit expired mark and
 * a minimum-duration rule. Subclasses define type, track, completion, rewards, missions and
 * preview. HasUnclaimedRewards checks GetFirstUncollectedReward by default.
 */
using System;
using System.Text;

using Random = System.Random;

using UnityEngine.Assertions;

using fenlevio.city;
using JetBrains.Annotations;

namespace fenlevio.application
{
    public abstract class TimedEvent
    {
        public string id;

        public DateTime startDate;
        public DateTime endDate;

        public TimedEventConfig config;
        public ITimedEventsProgressEntryReadonly progress;

        public abstract TimedEventConstants.Type Type { get; }
        public abstract TimedEventConstants.ParallelTimedEventsTrack Track { get; }

        public abstract bool IsComplete();

        [CanBeNull]
        public abstract TimedEventRewards GetFirstUncollectedReward();

        public abstract int GetProgressPercentForTracking();

        public abstract string GetLocalizedPreviewDescriptionText();

        [CanBeNull]
        public abstract Mission CreateMission(int bucket, int priority);

        public abstract bool HasHatReward();
        public abstract bool SupportsPreview();

        protected TimedEvent()
        {
        }

        public TimeSpan TimeUntilActive(DateTime utcNow)
        {
            // Counts down to startDate and returns zero once the start has passed.
            if (utcNow <= startDate)
            {
                return startDate.Subtract(utcNow);
            }
            else
            {
                return TimeSpan.Zero;
            }
        }

        public TimeSpan TimeLeft(DateTime utcNow)
        {
            // Both bounds are exclusive, so exactly at start or end, or outside the window, this
            // returns zero. It ignores IsExpired.
            if (startDate < utcNow && utcNow < endDate)
            {
                return endDate.Subtract(utcNow);
            }
            else
            {
                return TimeSpan.Zero;
            }
        }

        public int TimeLeftInSeconds(DateTime utcNow)
        {
            // Unlike TimeLeft this is not clamped, so it goes negative after endDate. For example,
            // 90.6 seconds past the end gives -91.
            return UnityEngine.Mathf.RoundToInt((float)(endDate - utcNow).TotalSeconds);
        }

        public TimeSpan GetTotalActiveDuration()
        {
            return endDate - startDate;
        }

        public bool IsActive(DateTime utcNow)
        {
            // An event inside its date window is still inactive if IsExpired holds for it.
            return startDate < utcNow && utcNow < endDate && !IsExpired(utcNow);
        }

        public bool IsExpired(DateTime utcNow)
        {
            bool hasReachedEndDate = endDate <= utcNow;
            bool hasBeenMarkedAsExpired = progress.IsMarkedAsExpired();

            // An event not yet marked as started expires once no more than minimumDurationHours
            // remain. With a 24-hour minimum, it expires 24 hours before endDate.
            DateTime minimumStartTime = endDate - TimeSpan.FromHours(config.minimumDurationHours);
            bool isBeforeReceived = !progress.IsMarkedAsStarted() && minimumStartTime <= utcNow;

            return hasReachedEndDate || hasBeenMarkedAsExpired || isBeforeReceived;
        }

        protected bool LevelNodeHasUncollectedReward(TimedEventLevelNode levelNode)
        {
            // A node counts only if it names a reward id and that reward has not been collected.
            return !string.IsNullOrEmpty(levelNode.rewardId) && !progress.IsRewardCollected(levelNode.rewardId);
        }

        public string GetHumanReadableTrackingId()
        {
            StringBuilder blobIdBuilder = new StringBuilder();
            // Invariant formatting keeps the date as plain digits whatever the device locale. The
            // result reads yyyyMMdd_type_contentId.
            blobIdBuilder.AppendFormat(System.Globalization.DateTimeFormatInfo.InvariantInfo, "{0:yyyyMMdd}", (object)startDate);
            blobIdBuilder.Append("_");
            blobIdBuilder.Append(config.type);
            blobIdBuilder.Append("_");
            blobIdBuilder.Append(config.contentId);
            return blobIdBuilder.ToString();
        }

        public virtual bool HasUnclaimedRewards()
        {
            return GetFirstUncollectedReward() != null;
        }
    }
}
