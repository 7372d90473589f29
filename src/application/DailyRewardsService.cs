/*
 * Decides whether a daily reward can be claimed and where the next one sits in the configured
 * cycles. Eligibility compares server time with the stored last claim time. GetNextRewardDay turns
 * the stored day counter into a 1-based day. TryGetNextRewardIndex maps that day onto a cycle and
 * a position within it, wrapping back to the first cycle after the last.
 */
namespace fenlevio.application {
    public class DailyRewardsService : IDailyRewardsService, IInjectable {
        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected IDateTimeService _dateTimeService;

        [Inject]
        protected ConfigService _configService;

        [Inject]
        protected FeatureFlags _featureFlags;

        public bool IsEligible() {
            if (!_featureFlags.dailyReward) {
                return false;
            }

            IUserInventoryReadonly inventory = _userDataModel.GetInventory();
            if (inventory != null
                && _dateTimeService != null
                && _dateTimeService.IsServerTimeInitialized()
            ) {
                IDailyRewardsInventoryReadonly drInventory = inventory.GetDailyRewardsInventory();
                System.DateTime lastClaimServerTime = drInventory.GetLastClaimServerTime();

                System.DateTime serverTime = _dateTimeService.Now(DateTimeType.Server);
                System.DateTime serverTimeLocal = serverTime.ToLocalTime();
                System.DateTime lastClaimServerTimeLocal = lastClaimServerTime.ToLocalTime();

                // Both times are converted to local time before their calendar dates are compared.
                // A claim at 23:50 therefore allows another at 00:10 the next local day, while two
                // claims on the same local date do not.
                return serverTimeLocal > lastClaimServerTimeLocal
                    && serverTimeLocal.Date > lastClaimServerTimeLocal.Date;
            }

            return false;
        }

        /// <summary>
        /// Reward days are 1-based; 0 is returned before the streak has started or when there is no
        /// inventory.
        /// </summary>
        public int GetNextRewardDay() {
            IUserInventoryReadonly inventory = _userDataModel.GetInventory();
            if (inventory != null) {
                IDailyRewardsInventoryReadonly drInventory = inventory.GetDailyRewardsInventory();
                int dayCounter = drInventory.GetDayCounter();
                return dayCounter + 1;
            }
            return 0;
        }

        public bool TryGetNextRewardIndex(out DailyRewardIndex dailyRewardIndex) {
            int nextRewardDay = GetNextRewardDay();
            DailyRewardConfig config = _configService.GetConfig<DailyRewardConfig>();
            int cycleLength = config.GetTotalDayCount();
            int rewardIndex = nextRewardDay - 1;

            dailyRewardIndex = new DailyRewardIndex();
            bool foundReward = false;

            if (rewardIndex >= 0 && cycleLength > 0) {
                // The modulo wraps long streaks back to the first cycle, and the loop subtracts
                // each cycle's length until the position fits. With two 5-day cycles and a total
                // of 10, day 18 gives index 17, then 7, then position 2 of cycle 1.
                int relativeDayInCycle = rewardIndex % cycleLength;
                int relativeDayRecursive = relativeDayInCycle;
                for (int i = 0; i < config.cycles.Count; i++) {
                    DailyRewardCycleConfig cycle = config.cycles[i];

                    int dayCount = cycle.GetDayCount();
                    if (relativeDayRecursive < dayCount) {
                        // Positions past the cycle's reward items are its box day; a cycle with 4
                        // rewards has its box at position 4.
                        bool isBox = (relativeDayRecursive >= cycle.rewards.Count);
                        dailyRewardIndex = new DailyRewardIndex(isBox, i, relativeDayRecursive);
                        foundReward = true;
                        break;
                    }
                    relativeDayRecursive -= dayCount;
                }
            }

            return foundReward;
        }
    }
}
