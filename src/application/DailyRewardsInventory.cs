using System;

namespace fenlevio.application {
    public class DailyRewardsInventory : IDailyRewardsInventoryReadonly {
        /// <summary>
        /// MinValue means never claimed, which makes any later server date eligible.
        /// </summary>
        public DateTime lastClaimServerTime = DateTime.MinValue;
        /// <summary>
        /// -1 means no day claimed yet: the first eligible day is then reward day 0, which only starts
        /// the streak, and the next one is reward day 1, the cycle's first day.
        /// </summary>
        public int dayCounter = -1;

        public DateTime GetLastClaimServerTime() {
            return lastClaimServerTime;
        }

        public int GetDayCounter() {
            return dayCounter;
        }
    }
}
