/*
 * Serializable per-badge state: the last collected count the player saw and whether the reward was
 * claimed. Merge combines two copies into a new one.
 */
using System;
using UnityEngine;

namespace fenlevio.application {
    [Serializable]
    public class CityBadgeProgress : ICityBadgeProgressReadonly {
        public int lastSeenCollected;
        public bool isRewardClaimed;

        public int GetLastSeenCollected() {
            return lastSeenCollected;
        }

        public bool GetIsRewardClaimed() {
            return isRewardClaimed;
        }

        /// <summary>
        /// Keeps the higher seen count and treats the reward as claimed if either copy claimed it,
        /// so merging never loses a claim; e.g. (3, false) and (5, true) give (5, true).
        /// </summary>
        public static CityBadgeProgress Merge(CityBadgeProgress progress1, CityBadgeProgress progress2) {
            CityBadgeProgress progress = new CityBadgeProgress();
            progress.lastSeenCollected = Mathf.Max(progress1.lastSeenCollected, progress2.lastSeenCollected);
            progress.isRewardClaimed = progress1.isRewardClaimed || progress2.isRewardClaimed;
            return progress;
        }
    }
}
