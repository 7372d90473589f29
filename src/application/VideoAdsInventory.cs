/*
 * Tracks daily video-ad usage: how many lives and power-ups were earned from ads today and when
 * those caps next reset, exposed read-only through getters.
 */
using System;

namespace fenlevio.application {
    public class VideoAdsInventory : IVideoAdsInventoryReadonly {
        public DateTime nextVideoAdCapsResetTime;

        public int livesFromVideoAdsToday;
        public int powerUpsFromVideoAdsToday;

        public VideoAdsInventory() { }

        /// <summary>
        /// Zeroes both counters only; advancing the reset time is left to the caller.
        /// </summary>
        public void ResetDailyCounters() {
            livesFromVideoAdsToday = 0;
            powerUpsFromVideoAdsToday = 0;
        }

        public DateTime GetNextVideoAdCapsResetTime() {
            return nextVideoAdCapsResetTime;
        }

        public int GetLivesFromVideoAdsToday() {
            return livesFromVideoAdsToday;
        }

        public int GetPowerUpsFromVideoAdsToday() {
            return powerUpsFromVideoAdsToday;
        }
    }
}
