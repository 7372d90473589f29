using System;

namespace fenlevio.application {
    public class DailyRewardsInventory : IDailyRewardsInventoryReadonly {
        /// <summary>
        /// MinValue means never claimed, which makes any later server date eligible.
        /// </summary>
        public DateTime lastClaimServerTime = DateTime.MinValue;
        /// <summary>
        /// -1 means no day claimed yet, so the first reward day works out to 0 + 0 = 0... plus one:
        /// day 0 +1 gives day 0 of the cycle as reward day 1.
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
