using System;
using System.Collections.Generic;
using System.Linq;

namespace fenlevio.application {
	[Serializable]
	public class TimedEventsProgressEntry : ITimedEventsProgressEntryReadonly {
		/// <summary>
		/// Reward ids are looked up with a linear Contains search.
		/// </summary>
		public List<string> collectedRewardIds = new List<string> ();

		/// <summary>
		/// Every entry carries all four sub-progress objects, whatever type its event is.
		/// </summary>
		public TreasureHuntProgress treasureHuntProgress = new TreasureHuntProgress();
		public TimedEventOfferProgress offerProgress = new TimedEventOfferProgress();
		public TimedEventSurvivalProgress survivalProgress = new TimedEventSurvivalProgress();
		public TimedEventCompetitionProgress competitionProgress = new TimedEventCompetitionProgress();
		public bool isMarkedAsExpired = false;
		public bool isMarkedAsStarted = false;
		/// <summary>
		/// Stays DateTime.MinValue until set; Merge keeps the later of both times.
		/// </summary>
		public DateTime pruneAfterTime;

		#region TimedEventsProgressEntryReadonlyImplementation

		public bool IsMarkedAsExpired() {
			return this.isMarkedAsExpired;
		}

		public bool IsMarkedAsStarted() {
			return this.isMarkedAsStarted;
		}

		public bool IsRewardCollected(string rewardId) {
			return this.collectedRewardIds.Contains (rewardId);
		}

		public ITreasureHuntProgressReadonly GetTreasureHuntProgress() {
			return this.treasureHuntProgress;
		}

		public ITimedEventOfferProgressReadonly GetOfferProgress() {
			return this.offerProgress;
		}

		public ITimedEventSurvivalProgressReadonly GetSurvivalProgress() {
			return this.survivalProgress;
		}

		public ITimedEventCompetitionProgressReadonly GetCompetitionProgress ()
		{
			return this.competitionProgress;
		}

		#endregion

		#region FriendlyMergeSupport

		/// <summary>
		/// This method merges two timedevents progress entries, the local one and the remote one. Merged are the
		/// following properties:
		/// - isMarkedAsExpired / isMarkedAsStarted: these are booleans, which are true if either entry says so
		/// - collectedRewardIds: this is a list of all rewards that were collected on all devices
		/// - pruneAfterTime: the later of both times is taken
		/// - merge various period progresses. If you create a new type of timed event, that has an own period progress,
		/// you have to write your own merging code
		/// </summary>
		/// <param name="localProgress">Local.</param>
		/// <param name="remoteProgress">Remote.</param>
		public static TimedEventsProgressEntry Merge (TimedEventsProgressEntry localProgress, TimedEventsProgressEntry remoteProgress) 
		{
			// Both entries must be non-null; only the sub-progress Merge methods accept null
			// arguments.
			TimedEventsProgressEntry mergedProgress = new TimedEventsProgressEntry();

			// Merge isMarkedAsExpired flags
			mergedProgress.isMarkedAsExpired = localProgress.isMarkedAsExpired || remoteProgress.isMarkedAsExpired;
			mergedProgress.isMarkedAsStarted = localProgress.isMarkedAsStarted || remoteProgress.isMarkedAsStarted;

			// Merge collected reward ids
			mergedProgress.collectedRewardIds = CollectionsMergeHelper.MergeWithoutDuplicates (localProgress.collectedRewardIds, remoteProgress.collectedRewardIds);

			// A sub-progress comes out null only when both sides hold null.
			mergedProgress.treasureHuntProgress = TreasureHuntProgress.Merge (localProgress.treasureHuntProgress, remoteProgress.treasureHuntProgress);
			mergedProgress.offerProgress = TimedEventOfferProgress.Merge (localProgress.offerProgress, remoteProgress.offerProgress);
			mergedProgress.survivalProgress = TimedEventSurvivalProgress.Merge (localProgress.survivalProgress, remoteProgress.survivalProgress);
			mergedProgress.competitionProgress = TimedEventCompetitionProgress.Merge (localProgress.competitionProgress, remoteProgress.competitionProgress);

			mergedProgress.pruneAfterTime = (localProgress.pruneAfterTime > remoteProgress.pruneAfterTime) ? localProgress.pruneAfterTime : remoteProgress.pruneAfterTime;

			return mergedProgress;
		}

		#endregion
	}
}
