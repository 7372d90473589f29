/*
 * Tracks the offer segment a player was assigned to in a timed event and whether the offer was
 * bought; Merge combines a local and a remote copy, tolerating either one being null.
 */
using System;

using UnityEngine;


namespace fenlevio.application {
	[Serializable]
	public class TimedEventOfferProgress : ITimedEventOfferProgressReadonly {
		public string segmentId;
		public bool hasPurchasedOffer;

		public TimedEventOfferProgress () {}

		public string GetUserSegmentId() {
			return this.segmentId;
		}

		public bool IsAssignedToSegment() {
			// An empty string counts as unassigned, the same as null.
			return !string.IsNullOrEmpty(this.segmentId);
		}

		public bool HasPurchasedOffer() {
			return this.hasPurchasedOffer;
		}


		#region FriendlyMergeSupport

		public static TimedEventOfferProgress Merge (TimedEventOfferProgress localProgress, TimedEventOfferProgress remoteProgress)
		{
			if (localProgress == null && remoteProgress == null) {
				return null;
			}

			var mergedProgress = new TimedEventOfferProgress ();

			string segmentIdLocal = null;
			string segmentIdRemote = null;
			bool hasPurchasedLocal = false;
			bool hasPurchasedRemote = false;

			if (localProgress != null) {
				segmentIdLocal = localProgress.segmentId;
				hasPurchasedLocal = localProgress.hasPurchasedOffer;
			}
			if (remoteProgress != null) {
				segmentIdRemote = remoteProgress.segmentId;
				hasPurchasedRemote = remoteProgress.hasPurchasedOffer;
			}

			if (segmentIdLocal != null && segmentIdRemote != null) {
				// With two ids, the ordinally greater one wins, remote on a tie, so the result is
				// the same whichever side is local; e.g. "b" against "a" gives "b".
				mergedProgress.segmentId = string.Compare(segmentIdLocal, segmentIdRemote, StringComparison.Ordinal) <= 0 ? segmentIdRemote : segmentIdLocal;
			} else {
				// Otherwise whichever id exists is kept; here an empty string counts as a present
				// id.
				mergedProgress.segmentId = segmentIdLocal ?? segmentIdRemote;
			}

			// A purchase on either side counts as purchased.
			mergedProgress.hasPurchasedOffer = (hasPurchasedLocal ? true : hasPurchasedRemote);

			return mergedProgress;
		}

		#endregion
	}
}
