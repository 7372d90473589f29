/*
 * Holds a survival timed event's count of beaten levels and a fallback flag; Merge returns null
 * only when both inputs are null and otherwise combines them.
 */
using System;

namespace fenlevio.application {
	[Serializable]
	public class TimedEventSurvivalProgress : ITimedEventSurvivalProgressReadonly {
		public int numLevelsBeaten;
		public bool shouldFallback;

		public TimedEventSurvivalProgress () {}

		public int GetNumberOfLevelsBeaten()
		{
			return numLevelsBeaten;
		}

		public bool ShouldFallback ()
		{
			return shouldFallback;
		}

		public static TimedEventSurvivalProgress Merge (TimedEventSurvivalProgress localProgress, TimedEventSurvivalProgress remoteProgress)
		{
			if (localProgress == null && remoteProgress == null) {
				return null;
			}

			var mergedProgress = new TimedEventSurvivalProgress ();

			int numLevelsLocal = 0;
			int numLevelsRemote = 0;

			// Starts false and is ORed with each present side, so one true flag makes the merged
			// flag true.
			bool shouldFallbackMerged = false;

			if (localProgress != null) {
				numLevelsLocal = localProgress.numLevelsBeaten;
				shouldFallbackMerged = shouldFallbackMerged || localProgress.shouldFallback;
			}
			if (remoteProgress != null) {
				numLevelsRemote = remoteProgress.numLevelsBeaten;
				shouldFallbackMerged = shouldFallbackMerged || remoteProgress.shouldFallback;
			}

			// Takes the higher count, a null side counting as 0; e.g. 3 and 5 give 5.
			mergedProgress.numLevelsBeaten = Math.Max (numLevelsLocal, numLevelsRemote);
			mergedProgress.shouldFallback = shouldFallbackMerged;

			return mergedProgress;
		}
	}
}
