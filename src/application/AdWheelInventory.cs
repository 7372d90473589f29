/*
 * Serializable ad-wheel state: counters for videos watched, spin tickets and jackpot progress,
 * plus the times at which each of two spins next becomes available. Its getters serve both
 * read-only interfaces.
 */
using System;

namespace fenlevio.application {

    [Serializable]
    public class AdWheelInventory : IAdWheelInventoryReadonly, IWheelInventoryReadonly {
        public int videosWatchedToday;
        public int spinTickets;             // "consumable"
        public DateTime nextSpinTime;       // "per day"
        public DateTime nextSecondSpinTime; // "per day"
        public DateTime nextDailyResetTime;
        public int jackpotBarCounter;       // counts progress to jackpot, is displayed
        public DateTime lastAutoOpenTime;
        public int jackpotsWonCounter;      // keeps track of which jackpot we are currently on

        /// <summary>
        /// Returns the earlier of the two spin times, so the next spin is due as soon as either
        /// slot frees up; e.g. 10:00 and 14:00 gives 10:00.
        /// </summary>
        public DateTime NextSpinTime() {
            return nextSpinTime < nextSecondSpinTime ? nextSpinTime : nextSecondSpinTime;
        }

        public DateTime NextDailyResetTime() {
            return nextDailyResetTime;
        }

        public int GetVideosWatchedToday() {
            return videosWatchedToday;
        }

        public int GetSpinTickets() {
            return spinTickets;
        }

        public int GetJackpotBarCounter() {
            return jackpotBarCounter;
        }

        public DateTime GetLastAutoOpenTime() {
            return lastAutoOpenTime;
        }

        public int GetJackpotsWonCounter() {
            return jackpotsWonCounter;
        }

        /// <summary>
        /// True only when both spin times are strictly before now; a time equal to now still counts
        /// as unavailable.
        /// </summary>
        public bool HasTwoSpinsAvailable(DateTime now) {
            return (nextSpinTime < now) && (nextSecondSpinTime < now);
        }
    }
}
