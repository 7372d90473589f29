/*
 * Points at one day of the daily reward config. cycleIndex selects a cycle, itemIndex selects a
 * reward inside it, and isBox marks the cycle's box day, which uses only the cycle index. The
 * parameterless constructor sets both positions to -1, so both lookups fail their bounds checks.
 */
namespace fenlevio.application {
    public class DailyRewardIndex {
        public readonly bool isBox;
        public readonly int cycleIndex;
        public readonly int itemIndex;

        public DailyRewardIndex() {
            isBox = false;
            cycleIndex = -1;
            itemIndex = -1;
        }

        public DailyRewardIndex(bool isBox, int cycleIndex, int itemIndex) {
            this.isBox = isBox;
            this.cycleIndex = cycleIndex;
            this.itemIndex = itemIndex;
        }

        public bool TryGetRewardItemConfig(DailyRewardConfig config, out RewardItemConfig rewardConfig) {
            if (isBox) {
                SBDebug.LogWarning("Attempting to get reward item config from non item reward index");
            }

            else if (0 <= cycleIndex && cycleIndex < config.cycles.Count) {
                DailyRewardCycleConfig cycle = config.cycles[cycleIndex];
                if (0 <= itemIndex && itemIndex < cycle.rewards.Count) {
                    rewardConfig = cycle.rewards[itemIndex];
                    return true;
                }
            }

            // Every failed lookup, including one on a box index, returns false with a new default
            // config.
            rewardConfig = new RewardItemConfig();
            return false;
        }

        public bool TryGetBoxConfig(DailyRewardConfig config, out DailyRewardBoxConfig boxConfig) {
            if (isBox && 0 <= cycleIndex && cycleIndex < config.cycles.Count) {
                // The box is found through the cycle's boxId in the boxes dictionary, so an
                // unknown id also returns false.
                return config.boxes.TryGetValue(config.cycles[cycleIndex].boxId, out boxConfig);
            }

            if (!isBox) {
                SBDebug.LogWarning("Attempting to get box config from non box reward index");
            }

            boxConfig = new DailyRewardBoxConfig();
            return false;
        }

    }
}
