/*
 * Builds one random extra-shots package for each ExtraShots entry in the in-game wheel's reward
 * config. Each package is keyed by that entry's position, written as a string. For example,
 * entries of Lives, ExtraShots, None and ExtraShots give the keys "1" and "3". PrepareRatings runs
 * first, before any package is created.
 */
using System.Collections.Generic;
using System.Linq;
using fenlevio.application;

namespace fenlevio.gameplay {
    public class PrepareIngameWheelExtraShotsCommand : BasePrepareExtraShotsCommand {

        public Dictionary<string, ExtraShotsPackageConfig> Execute() {
            PrepareRatings();
            Dictionary<string, ExtraShotsPackageConfig> extraShotsPackages = new Dictionary<string, ExtraShotsPackageConfig>();

            // The config is fetched and copied to a list again on every pass, so the index i
            // matches the entry order that ToList returns.
            for(int i = 0; i < _configService.GetConfig<IngameWheelConfig>().rewardConfig.ToList().Count; i++) {
                WheelEntryConfig entry = _configService.GetConfig<IngameWheelConfig>().rewardConfig.ToList()[i];

                if(entry.reward.GetRewardType() == RewardItemType.ExtraShots) {
                    extraShotsPackages.Add(i.ToString(), CreateRandomPackage());
                }
            }

            return extraShotsPackages;
        }
    }
}
