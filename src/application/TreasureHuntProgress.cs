/*
 * Stores how many treasure hunt levels were beaten, readable through the interface; Merge keeps
 * the higher count from local and remote.
 */
using System;

namespace fenlevio.application {
	[Serializable]
	public class TreasureHuntProgress : ITreasureHuntProgressReadonly {
		public int numLevelsBeaten;

		public TreasureHuntProgress () {}

		public int GetNumLevelsBeaten()
		{
			return numLevelsBeaten;
		}

		#region FriendlyMergeSupport
		public static TreasureHuntProgress Merge (TreasureHuntProgress localProgress, TreasureHuntProgress remoteProgress)
		{
			// Both null returns null; one null side counts as zero levels beaten.
			if (localProgress == null && remoteProgress == null) {
				return null;
			}

			var mergedProgress = new TreasureHuntProgress ();

			int numLevelsLocal = 0;
			int numLevelsRemote = 0;

			if (localProgress != null) {
				numLevelsLocal = localProgress.numLevelsBeaten;
			}
			if (remoteProgress != null) {
				numLevelsRemote = remoteProgress.numLevelsBeaten;
			}

			mergedProgress.numLevelsBeaten = Math.Max (numLevelsLocal, numLevelsRemote);

			return mergedProgress;
		}

		#endregion
	}
}
