/*
 * Builds the content of one procedurally generated city from its index alone, so one index yields
 * the same theme, map, companion, name, monuments, restaurant, loading screens and backgrounds
 * each time. GenerateHeaderData derives the header fields and a monument seed. The constructor
 * continues from that seed, adding one to it for each kind of content, so the order of the draws
 * must stay the same to reproduce existing cities. Indices from 20 onward that fall inside the
 * CityGenerationConstants tables take fixed entries instead of draws. The two Patch methods then
 * rewrite the tiers of level nodes with mirrored or segmented levels for later cities.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using fenlevio.city.config;
using fenlevio.gameplay.config;

namespace fenlevio.application
{
    public class GeneratedCityContentListing : ICityContentListing
    {
        /// <summary>
        /// Index the listing was built from; the two Patch methods compare it against their
        /// thresholds.
        /// </summary>
        public readonly int cityIndex;

        readonly GeneratorSourceData.Theme    _theme;
        readonly string                       _mapName;
        readonly string                       _companionId;
        readonly string                       _restaurant;
        readonly List<string>                 _monuments = new List<string>(3);
        readonly List<string>                 _loadingScreens;
        readonly List<string>                 _gameplayBackgrounds;
        readonly WorldCityConfig              _worldCityConfig;

        /// <summary>
        /// Loaded by the first PatchLevelsWithMirroredLevels call that passes the city threshold,
        /// then shared by every instance.
        /// </summary>
        private static MirroredLevelContentDescriptionConfig mirroredLevelsContent;

        /// <summary>
        /// Background slot k+1 takes the monument at position MONUMENT_ROADBLOCK_DEQUEUE_REMAP[k];
        /// the constructor reads positions 0 to 4.
        /// </summary>
        private static readonly int[] MONUMENT_ROADBLOCK_DEQUEUE_REMAP = { 0, 4, 1, 2, 5, 3 };

        public GeneratedCityContentListing(int cityIndex)
        {
            this.cityIndex = cityIndex;
            // Offset into the predetermined tables: city 20 uses entry 0 and city 23 uses entry 3.
            // Cities below 20 give a negative offset and fall through to generated content.
            var predeterminedIndex = cityIndex - 20;
            var data = GenerateHeaderData(cityIndex);

            _theme = data.theme;
            _mapName = data.mapName;
            _companionId = data.companionId;

            // monuments
            var localSeed = data.monumentSeed;
            // The monument draw reuses the header's monumentSeed unchanged. For generated cities
            // this makes _monuments[0] equal the header's firstMonument, because DrawFirst and the
            // first pick of DrawWithoutDuplicates compute the same index. Six monuments are drawn,
            // or fewer if the theme has fewer.
            _monuments = (predeterminedIndex >= 0 && predeterminedIndex < CityGenerationConstants.predeterminedMonuments.Length)
                ? CityGenerationConstants.predeterminedMonuments[predeterminedIndex]
                : GeneratorHelper.DrawWithoutDuplicates(6, GeneratorSourceData.GetMonumentsForTheme(_theme), localSeed);
            // Later draws use the following seed values: monumentSeed+1 for the restaurant, +2 for
            // the loading screen and +3 for the background. Inserting or reordering a draw changes
            // the content drawn for existing cities.
            localSeed++;

            // restaurant
            _restaurant = (predeterminedIndex >= 0 && predeterminedIndex < CityGenerationConstants.predeterminedRestaurants.Length)
                ? CityGenerationConstants.predeterminedRestaurants[predeterminedIndex]
                : GeneratorHelper.DrawFirst(GeneratorSourceData.GetRestaurantsForTheme(_theme), localSeed);
            localSeed++;

            // loading screens
            List<string> loadingScreens = new List<string>(GeneratorSourceData.GetCompanionLoadingScreens(_companionId));
            // Companion-specific screens come first, followed by one theme screen picked by seed.
            loadingScreens.Add(GeneratorHelper.DrawFirst(GeneratorSourceData.GetThemeLoadingScreensWithoutCompanions(_theme), localSeed));
            _loadingScreens = loadingScreens;
            localSeed++;

            // gameplay backgrounds
            if (predeterminedIndex >= 0 && predeterminedIndex < CityGenerationConstants.predeterminedGameplayBackgrounds.Length)
            {
                // Predetermined cities take the table's list as it is, without the
                // monument-background mapping below.
                _gameplayBackgrounds = CityGenerationConstants.predeterminedGameplayBackgrounds[predeterminedIndex];
            }
            else
            {
                // All six slots start with one theme background. Slot 0 keeps it; slots 1 to 5 may
                // be replaced below.
                List<string> gameplayBackgrounds = new List<string>(6);
                string backgroundName = GeneratorHelper.DrawFirst(GeneratorSourceData.GetLevelBackgroundsForTheme(_theme), localSeed);
                for (int backgroundIndex = 0; backgroundIndex < 6; backgroundIndex++)
                {
                    gameplayBackgrounds.Add(backgroundName);
                }

                // gameplay backgrounds should be the same as the monuments
                // the first roadblock summary screen, which contains the presentation, should be visible for 1 level instead of 0
                for (int monumentBackgroundIndex = 0; monumentBackgroundIndex < 5; monumentBackgroundIndex++)
                {
                    try
                    {
                        // Example: slot 1 gets the background of monument 0, slot 2 of monument 4
                        // and slot 3 of monument 1. If fewer than six monuments were drawn, a high
                        // remapped position throws, the error is logged and that slot keeps the
                        // theme background. Monuments with no entry in levelBackgroundsByMonument
                        // also keep it.
                        string monumentName = _monuments[MONUMENT_ROADBLOCK_DEQUEUE_REMAP[monumentBackgroundIndex]];
                        if (GeneratorSourceData.levelBackgroundsByMonument.TryGetValue(monumentName, out string monumentBackground))
                        {
                            gameplayBackgrounds[monumentBackgroundIndex + 1] = monumentBackground;
                        }
                    }
                    catch (Exception e)
                    {
                        SBDebug.LogError(e, $"Could not find monument background, {cityIndex} : {monumentBackgroundIndex}");
                    }
                }
                _gameplayBackgrounds = gameplayBackgrounds;
            }

            // world city config
            _worldCityConfig = GenerateWorldCityConfig(data);
        }

        /// <summary>
        /// Describes a city without building the full listing; monumentSeed carries the seed chain
        /// on to the constructor.
        /// </summary>
        public struct GeneratedCityHeaderData
        {
            public int cityIndex;
            public string cityLocaKey;
            public GeneratorSourceData.Theme theme;
            public string themeName;
            public string mapName;
            public string companionId;
            public string firstMonument;
            public int monumentSeed;
        }

        /// <summary>
        /// The seed starts at SeedForCityIndex(cityIndex) plus cityIndex. It passes through
        /// Xorshift32 before the companion draw and again before the monument draw, and that second
        /// value becomes monumentSeed. A predetermined companion skips the draw but the seed still
        /// advances, so monumentSeed is the same whether or not the companion was fixed.
        /// </summary>
        public static GeneratedCityHeaderData GenerateHeaderData(int cityIndex)
        {
            var predeterminedIndex = cityIndex - 20;
            GeneratedCityHeaderData data = new GeneratedCityHeaderData();
            data.cityIndex = cityIndex;

            // theme
            GeneratorSourceData.Theme theme = PickTheme(cityIndex);
            data.theme = theme;
            // themeNames is indexed by the enum's integer value, so its order must follow the
            // Theme enum.
            data.themeName = GeneratorSourceData.themeNames[(int)theme];

            // map
            data.mapName = PickMap(theme, cityIndex);

            // companion
            var countryLocalSeed = CityGenerationConstants.SeedForCityIndex(cityIndex);
            var localSeed = countryLocalSeed + cityIndex; // made unique by city. Same one must be regenerated on the hub
            localSeed = GeneratorHelper.Xorshift32(localSeed);
            data.companionId = PickPredeterminedCompanionOrNull(cityIndex) ?? GeneratorHelper.DrawFirst(GeneratorSourceData.GetCompanionsForTheme(theme), localSeed);

            // city name, NOT weighted by map coverage! Default is even weight
            data.cityLocaKey = PickCityName(data.companionId, cityIndex);

            // first monument
            localSeed = GeneratorHelper.Xorshift32(localSeed);
            data.monumentSeed = localSeed;
            // This is the same draw as the constructor's monument draw, so firstMonument is
            // available without generating the rest of the city.
            data.firstMonument = (predeterminedIndex >= 0 && predeterminedIndex < CityGenerationConstants.predeterminedMonuments.Length)
                ? CityGenerationConstants.predeterminedMonuments[predeterminedIndex][0]
                : GeneratorHelper.DrawFirst(GeneratorSourceData.GetMonumentsForTheme(theme), localSeed);

            return data;
        }

        /// <summary>
        /// Predetermined cities read their theme from the table. Other cities cycle through the
        /// themes by index; with four themes, a non-predetermined city 30 gets theme 2.
        /// </summary>
        static GeneratorSourceData.Theme PickTheme(int cityIndex)
        {
            int numThemes = GeneratorSourceData.themes.Count;
            GeneratorSourceData.Theme[] predeterminedThemes = CityGenerationConstants.predeterminedThemes;
            var index = cityIndex - 20;

            // Cities' themes within the predetermined range are defined per city
            if (index >= 0 && index < predeterminedThemes.Length)
                return predeterminedThemes[index];

            return (GeneratorSourceData.Theme)(cityIndex % numThemes);
        }

        /// <summary>
        /// Cities cycled onto the same theme recur every numThemes indices, and each recurrence
        /// moves on to the next map. With four themes and three maps, city 31 gives offset 11,
        /// mapIndex 2 and the third map. City 35 gives offset 15 and mapIndex 3, which wraps to the
        /// first map.
        /// </summary>
        static string PickMap(GeneratorSourceData.Theme theme, int cityIndex)
        {
            string[] maps = GeneratorSourceData.GetMapsForTheme(theme);
            int numThemes = GeneratorSourceData.themes.Count;
            int index = cityIndex - 20;

            int mapIndex = index / numThemes;
            // Cities below 20 give a negative offset, and the sign flip keeps the modulo index
            // non-negative: city 12 gives offset -8, then mapIndex -2, then 2.
            if (mapIndex < 0)
                mapIndex *= -1;
            return maps[mapIndex % maps.Length];
        }

        /// <summary>
        /// Null outside the predetermined range lets the caller fall back to a themed draw through
        /// ??.
        /// </summary>
        private static string PickPredeterminedCompanionOrNull(int cityIndex)
        {
            string[] predeterminedCompanions = CityGenerationConstants.predeterminedCompanions;
            int index = cityIndex - 20;

            if (index < 0 || index >= predeterminedCompanions.Length)
                return null;

            return predeterminedCompanions[index];
        }

        /// <summary>
        /// Outside the table, the name depends only on the companion and the index, with no seed.
        /// It uses the same divide-and-abs scheme as PickMap but divides by the name count: five
        /// names and offset 12 give nameIndex 2 and the third name.
        /// </summary>
        static string PickCityName(string companionId, int cityIndex)
        {
            string[] predeterminedCityLocaKeys = CityGenerationConstants.predeterminedCityLocaKeys;
            int index = cityIndex - 20;

            if (index >= 0 && index < predeterminedCityLocaKeys.Length)
                return predeterminedCityLocaKeys[index];

            string[] cityNames = GeneratorSourceData.companionToCityNames[companionId];
            var numNames = cityNames.Length;
            int nameIndex = index / numNames;
            if (nameIndex < 0)
                nameIndex *= -1;

            return cityNames[nameIndex % numNames];
        }

        public WorldCityConfig GetWorldCityConfig()
        {
            return _worldCityConfig;
        }

        /// <summary>
        /// Returns the stored list itself. For predetermined cities it is the same object held in
        /// CityGenerationConstants.
        /// </summary>
        public List<string> GetGameplayBackgrounds()
        {
            return _gameplayBackgrounds;
        }

        public List<string> GetLevels()
        {
            // levels are auto-generated so we don't export any
            return new List<string>();
        }

        public List<string> GetLoadingScreens()
        {
            return _loadingScreens;
        }

        public List<string> GetNewsPaperLoadingScreens()
        {
            // newspapers are auto-generated so we don't export any
            return new List<string>();
        }

        /// <summary>
        /// Returns the stored list itself. For predetermined cities it is the same object held in
        /// CityGenerationConstants.
        /// </summary>
        public List<string> GetMonuments()
        {
            return _monuments;
        }

        public string GetRestaurant()
        {
            return _restaurant;
        }

        public GeneratorSourceData.Theme GetTheme()
        {
            return _theme;
        }

        public string GetMapName()
        {
            return _mapName;
        }

        /// <summary>
        /// Yields each id from cityIds that begins at least one loading screen name or gameplay
        /// background name. Each id appears at most once, in cityIds order. Monuments and the
        /// restaurant are not checked, and nothing runs until the result is enumerated.
        /// </summary>
        public IEnumerable<string> GetReferencedCities()
        {
            string[] cityIds = GeneratorSourceData.cityIds;
            for (int cityIndex = 0; cityIndex < cityIds.Length; cityIndex++)
            {
                string cityId = cityIds[cityIndex];
                if (_loadingScreens.Find((loadingScreen) => loadingScreen.StartsWith(cityId)) != null)
                {
                    yield return cityId;
                }
                else if (_gameplayBackgrounds.Find((background) => background.StartsWith(cityId)) != null)
                {
                    yield return cityId;
                }
            }
        }

        /// <summary>
        /// Cities above 21 get every tier of every node replaced with a mirrored level; earlier
        /// cities are left untouched. One config is dequeued per node, so the queue must hold at
        /// least levelNodes.Count entries. Each config must have at least as many mirrored tiers as
        /// its node has tiers.
        /// </summary>
        public void PatchLevelsWithMirroredLevels(ref List<LevelNodeConfig> levelNodes)
        {
            var noMirroredLevelsUntilCityIndex = 21;

            if (cityIndex <= noMirroredLevelsUntilCityIndex)
                return;

            // Kept in the static field, so later cities reuse it without another Resources.Load.
            // If the asset is missing, Resources.Load returns null and the load is attempted again
            // on the next call.
            if (mirroredLevelsContent == null)
            {
                mirroredLevelsContent = Resources.Load<MirroredLevelContentDescriptionConfig>(
                    "MirroredLevelsConfigs/MirroredLevelContentDescriptionConfig");
            }

            // The requested count equals the node count; the last argument is a fixed value passed
            // through to the config.
            Queue<MirroredLevelConfig> patchedLevels = mirroredLevelsContent.GetMirroredLevelConfigsForCity(cityIndex, levelNodes.Count, 939383);

            for (int nodeIndex = 0; nodeIndex < levelNodes.Count; nodeIndex++)
            {
                MirroredLevelConfig mirroredConfig = patchedLevels.Dequeue();

                var mirroredTiers = mirroredConfig.mirroredLevelTiers;
                var levelNode = levelNodes[nodeIndex];
                var levelNodeTiers = levelNode.tiers;
                for (int tierIndex = 0; tierIndex < levelNodeTiers.Count; tierIndex++)
                {
                    var levelTier = levelNodeTiers[tierIndex];
                    var mirroredTier = mirroredTiers[tierIndex];
                    levelTier.levelDefinitionName = mirroredTier.levelDefinitionName;
                    levelTier.levelStats = mirroredTier.levelStats;
                    levelTier.powerUpType = mirroredTier.powerUpType;
                    levelTier.isMirrored = true;
                }
            }
        }

        /// <summary>
        /// Swaps selected levels for segmented levels, for cities 22 and above and only while the
        /// segmentedLevels flag is on. Each level chosen by IsLevelReplacedBySegmentedLevel takes
        /// the next queued config for the objective of its tier-0 level. An empty queue or a
        /// blacklisted config leaves the level as it was. A blacklisted config is still dequeued,
        /// so the next level with that objective receives the config after it.
        /// </summary>
        public void PatchLevelsWithSegmentedLevels(ref List<LevelNodeConfig> levelNodes,
            FeatureFlags featureFlags, LevelBalancingConfig balancingConfig, List<string> levelSegmentBlacklist)
        {
            // don't patch live content
            if (!featureFlags.segmentedLevels || cityIndex < 22)
                return;

            // Unlike the mirrored config, this one is loaded again on every call.
            SegmentedLevelContentDescriptionConfig config = Resources.Load<SegmentedLevelContentDescriptionConfig>(
                "SegmentedLevelsConfigs/SegmentedLevelContentDescriptionConfig");

            // One queue per objective type, built for 60 levels.
            var segmentedLevelConfigsForCity = config.GetSegmentedLevelConfigsForAllObjectives(cityIndex, 60);

            for (int levelIndex = 0; levelIndex < levelNodes.Count; levelIndex++)
            {
                bool isLevelSegmented = SegmentedLevelContentDescriptionConfig.IsLevelReplacedBySegmentedLevel(
                    cityIndex, levelIndex);

                if (!isLevelSegmented)
                    continue;

                var levelNode = levelNodes[levelIndex];

                string originalLevelName0 = levelNode.tiers[0].levelDefinitionName;

                // Read before any tier is overwritten, so the lookup sees the level's original
                // name.
                ObjectiveType objectiveType = ObjectiveTypeHelper.GetObjectiveTypeByLevelName(originalLevelName0);

                var segmentedLevelConfigsForObjective = segmentedLevelConfigsForCity[objectiveType];

                if(segmentedLevelConfigsForObjective.Count == 0)
                    continue;

                SegmentedLevelConfig segmentedConfig = segmentedLevelConfigsForObjective.Dequeue();
                
                SegmentedLevelNamesPerTier namesPerTier = new SegmentedLevelNamesPerTier(segmentedConfig);

                // skip levels that are on the blacklist
                if (IsOnBlacklist(levelSegmentBlacklist, namesPerTier))
                    continue;
                
                PowerUpType powerUpType = segmentedConfig.GetPowerUpType();

                // Exactly three tiers are written, so each patched node needs at least three
                // tiers.
                for (int tierIndex = 0; tierIndex < 3; tierIndex++)
                {
                    var levelTier = levelNode.tiers[tierIndex];
                    int tier = tierIndex + 1;
                    levelTier.levelDefinitionName = segmentedConfig.GetSegmentedLevelForTier(tier);
                    levelTier.levelStats = segmentedConfig.GetLevelStatsForTier(tier);
                    levelTier.powerUpType = powerUpType;
                    // Cleared so that a tier flagged by PatchLevelsWithMirroredLevels is no longer
                    // marked as mirrored.
                    levelTier.isMirrored = false;

                    // apply balancing
                    ApplyLevelBalancingToLevelStats(balancingConfig, namesPerTier, tier, ref levelTier);
                }
            }
        }

        /// <summary>
        /// Overrides movesForLevel when the balancing table has an entry for the tier's hashed name
        /// or real name. The real name is checked second, so its entry wins when both exist.
        /// Without a match, the moves from the segmented config stay.
        /// </summary>
        private static void ApplyLevelBalancingToLevelStats(LevelBalancingConfig balancingConfig,
            SegmentedLevelNamesPerTier namesPerTier, int tier, ref LevelTierConfig tierConfig)
        {
            var balancing = balancingConfig.levelBalancing;
            var segmentedLevelNamesOfLevelTier = namesPerTier.GetSegmentedLevelNamesOfTier(tier);

            foreach (var levelName in segmentedLevelNamesOfLevelTier)
            {
                if (balancing.ContainsKey(levelName))
                {
                    tierConfig.levelStats.movesForLevel = balancing[levelName];
                }
            }
        }

        /// <summary>
        /// Check whether the provided segmented level would be on the level blacklist
        /// since any clash with the blacklist should be avoided
        /// </summary>
        private static bool IsOnBlacklist(List<string> levelSegmentBlacklist, SegmentedLevelNamesPerTier namesPerTier)
        {
            // Avoid levels on the blacklist
            for(int tier=1; tier<=3; ++tier)
            {
                // Element 0 is the hashed name and element 1 the real name, as built by
                // SegmentedLevelNamesPerTier.
                string[] segmentedLevelNames = namesPerTier.GetSegmentedLevelNamesOfTier(tier);

                // This trusts that hash and real name are always tuples
                if (levelSegmentBlacklist.Contains(segmentedLevelNames[0])
                    || levelSegmentBlacklist.Contains(segmentedLevelNames[1]))
                {
                    return true;
                }

            }

            return false;
        }

        /// <summary>
        /// Holds the hashed and real name pair for each of the three tiers of one segmented config,
        /// so the blacklist check and the balancing step share one set of hashes.
        /// </summary>
        private struct SegmentedLevelNamesPerTier
        {
            private readonly string[] tier1LevelNames;
            private readonly string[] tier2LevelNames;
            private readonly string[] tier3LevelNames;

            // constructor
            public SegmentedLevelNamesPerTier(SegmentedLevelConfig config)
            {
                string[][] tierArray = new string[3][];

                for(int tier = 1; tier<=3; ++tier)
                {
                    string realLevelName = config.GetSegmentedLevelForTier(tier);
                    string hashedLevelName = SegmentedLevelHelper.GetSegmentedLevelHash(realLevelName);

                    tierArray[tier-1] = new string[] { hashedLevelName, realLevelName };
                }

               
                tier1LevelNames = tierArray[0];
                tier2LevelNames = tierArray[1];
                tier3LevelNames = tierArray[2];
            }

            /// <summary>
            /// Tier values below 1 return tier 1's names and values above 3 return tier 3's.
            /// </summary>
            public string[] GetSegmentedLevelNamesOfTier(int tier)
            {
                if (tier <= 1)
                    return tier1LevelNames;
                else if (tier <= 2)
                    return tier2LevelNames;
                else
                    return tier3LevelNames;
            }
        }

        /// <summary>
        /// The city id is the index padded to three digits, so city 7 becomes GEN_007 and city 123
        /// becomes GEN_123. The name comes from the header, and the companion comes from the
        /// instance field the constructor set from that same header.
        /// </summary>
        private WorldCityConfig GenerateWorldCityConfig(GeneratedCityHeaderData headerData)
        {
            WorldCityConfig config = new WorldCityConfig();
            config.cityIndex = cityIndex;
            // cityIndex and cityId directly correlate, so correcting city index is no longer needed
            var cityId = String.Format(GeneratorConstants.CITY_ID_FORMAT, cityIndex);
            config.cityId = cityId;
            config.cityLocaKey = headerData.cityLocaKey;
            config.mainBranchUnlockedLevelCount = 60;
            config.companionId = _companionId;
            return config;
        }
    }
}
