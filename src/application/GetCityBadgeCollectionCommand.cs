/*
 * Builds a city's badge collection from the city's progress, its config and precomputed node
 * counts. Execute always produces six badges in a fixed order: three tier badges, then buildings
 * built, factories at max upgrade and trades done. Each helper counts what the player has achieved
 * and takes the target from the node counts. CreateBadge then adds the badge's rarity from the
 * missions config. Badges read no stored badge state, so every call reflects progress as it stands
 * now.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class GetCityBadgeCollectionCommand : BaseCommand
    {
        // DI -----------------------
        [Inject] protected ContentService _contentService;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected ConfigService _configService;

        public GetCityBadgeCollectionCommand() { }

        /// <summary>
        /// The list order follows the badge type enum from 1 to 6, which GetBadge on the collection
        /// does not depend on but callers reading by index would.
        /// </summary>
        public CityBadgeCollection Execute(int city, CityConfig cityConfig, FullCityNodeCounts nodeCounts)
        {
            CityBadgeCollection result = new CityBadgeCollection();
            // all tiers
            ICityProgressReadonly cityProgress = _userDataModel.GetProgress().GetCityProgress(city);
            result.badges.Add(GetBadgeForLevelsBeaten(1, cityProgress, nodeCounts));
            result.badges.Add(GetBadgeForLevelsBeaten(2, cityProgress, nodeCounts));
            result.badges.Add(GetBadgeForLevelsBeaten(3, cityProgress, nodeCounts));
            // build all
            result.badges.Add(GetBadgeForBuildingsBuilt(cityConfig, cityProgress, nodeCounts));
            // upgrade all
            result.badges.Add(GetBadgeForUpgradingAllFactories(cityConfig, cityProgress, nodeCounts));
            // do all trades
            result.badges.Add(GetBadgeForDoingAllTrades(cityConfig, cityProgress, nodeCounts));

            return result;
        }

        /// <summary>
        /// Collected counts the levels whose highest tier beaten equals the given tier, and needed
        /// is every level node in the city. Any tier other than 1 to 3 logs an error and yields a
        /// badge of type None, which CreateBadge still looks up in the config.
        /// </summary>
        private CityBadge GetBadgeForLevelsBeaten(int tier, ICityProgressReadonly cityProgress, FullCityNodeCounts nodeCounts)
        {
            int count = nodeCounts.levelNodeCount;
            int collected = cityProgress.CountLevelsWithHighestTierBeaten(tier);
            CityBadge.Type type;
            switch (tier)
            {
                case 1:
                    type = CityBadge.Type.BeatAllTier1;
                    break;
                case 2:
                    type = CityBadge.Type.BeatAllTier2;
                    break;
                case 3:
                    type = CityBadge.Type.BeatAllTier3;
                    break;
                default:
                    SBDebug.LogError("Unexpected tier count for city badge", tier.ToString());
                    type = CityBadge.Type.None;
                    break;
            }
            return CreateBadge(type, collected, count);
        }

        /// <summary>
        /// Counts non-trader buildings that have any progress entry, meaning they have been built.
        /// The target comes from nodeCounts.nonTraderBuildingCount and not from this config list's
        /// size, so the two must agree for the badge to reach exactly complete.
        /// </summary>
        private CityBadge GetBadgeForBuildingsBuilt(CityConfig cityConfig, ICityProgressReadonly cityProgress, FullCityNodeCounts nodeCounts) 
        {
            List<BaseCityNodeConfig> fullCityConfig = cityConfig.GetNonTraderBuildingConfigs();
            int builtCount = 0;
            foreach (BaseCityNodeConfig nodeConfig in fullCityConfig) 
            {
                if (cityProgress.GetBuildingProgress(nodeConfig.path) != null) 
                {
                    builtCount++;
                }
            }
            return CreateBadge(CityBadge.Type.BuildAllBuildings, builtCount, nodeCounts.nonTraderBuildingCount);
        }

        /// <summary>
        /// Factories with no building progress are skipped because they have not been built. A
        /// built factory counts only when its factory progress reports the max upgrade tier. The
        /// target is nodeCounts.factoryCount.
        /// </summary>
        private CityBadge GetBadgeForUpgradingAllFactories(CityConfig cityConfig, ICityProgressReadonly cityProgress, FullCityNodeCounts nodeCounts)
        {
            int factoriesAtMaxLevel = 0;
            foreach (FactoryNodeConfig factoryConfig in cityConfig.factories)
            {
                IBuildingProgressReadonly buildingProgress = cityProgress.GetBuildingProgress(factoryConfig.path);
                
                if (buildingProgress == null)
                {   // factory not built
                    continue;
                }

                IFactoryProgressReadonly factoryProgress = buildingProgress.GetFactoryProgress();

                if (factoryProgress.IsAtMaxUpgradeTier())
                {
                    factoriesAtMaxLevel++;
                }
            }
            return CreateBadge(CityBadge.Type.UpgradeAllFactories, factoriesAtMaxLevel, nodeCounts.factoryCount);
        }

        /// <summary>
        /// A trader counts as done as soon as it has a building progress entry. Its target is
        /// nodeCounts.traderCount.
        /// </summary>
        private CityBadge GetBadgeForDoingAllTrades(CityConfig cityConfig, ICityProgressReadonly cityProgress, FullCityNodeCounts nodeCounts) 
        {
            int tradeCount = 0;
            foreach (TraderNodeConfig traderConfig in cityConfig.traders) 
            {
                if (cityProgress.GetBuildingProgress(traderConfig.path) != null) 
                {
                    tradeCount++;
                }
            }
            return CreateBadge(CityBadge.Type.DoAllTrades, tradeCount, nodeCounts.traderCount);
        }

        /// <summary>
        /// Needed is stored as given, so a target of 0 yields a badge that reports completed with 0
        /// progress.
        /// </summary>
        private CityBadge CreateBadge(CityBadge.Type type, int collected, int needed)
        {
            MissionsConfig config = _configService.GetConfig<MissionsConfig>();
            CityBadgesConfig badgeConfig = config.GetCityBadgeConfig(type);
            int rarity = badgeConfig.rarity;

            CityBadge result = new CityBadge();
            result.type = type;
            result.rarity = rarity;
            result.collected = collected;
            result.needed = needed;
            return result;
        }
    }
}
