/*
 * Records the last revealed monument and when server time was last checked for time-locked
 * monuments; Merge builds a new instance from the further-along path and the later timestamp.
 */
using System;

using fenlevio.city;



namespace fenlevio.application {
	
	[Serializable]
	public class TimeLockedLevelsProgress : ITimeLockedLevelsProgressReadonly {
		public NodePath lastRevealedMonument;
		public DateTime lastServerTimeCheckedForTimeLockedMonuments;

		#region FriendlyMergeSupport
		public static TimeLockedLevelsProgress Merge(TimeLockedLevelsProgress localProgress, TimeLockedLevelsProgress remoteProgress) {
			var mergedProgress = new TimeLockedLevelsProgress();
			// Local wins only when IsFurtherOnMainBranch returns true for it; on equal positions
			// or any other result the remote path is taken.
			mergedProgress.lastRevealedMonument = localProgress.lastRevealedMonument.IsFurtherOnMainBranch(remoteProgress.lastRevealedMonument) ? localProgress.lastRevealedMonument : remoteProgress.lastRevealedMonument;
			// Keeps the later of the two check times; when they are equal the remote value is
			// used, which is the same time.
			mergedProgress.lastServerTimeCheckedForTimeLockedMonuments = (localProgress.lastServerTimeCheckedForTimeLockedMonuments > remoteProgress.lastServerTimeCheckedForTimeLockedMonuments) ? localProgress.lastServerTimeCheckedForTimeLockedMonuments : remoteProgress.lastServerTimeCheckedForTimeLockedMonuments;
			return mergedProgress;
		}
		#endregion

		#region ITimeLockedLevelsProgressReadonlyImplementation
		public NodePath GetLastRevealedMonument() {
			return this.lastRevealedMonument;
		}

		public DateTime GetLastServerTimeCheckedForTimeLockedMonuments() {
			return this.lastServerTimeCheckedForTimeLockedMonuments;
		}

		#endregion
	}
}
