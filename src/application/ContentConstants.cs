/*
 * Holds package, scene, folder and asset names for content, and maps ids to package names by
 * adding fixed prefixes. Each prefix has an inverse that checks the prefix and strips it, and
 * throws UnityException on a mismatch. The bundled package list is built once from these same
 * helpers.
 */
using System;
using System.Collections.Generic;


namespace fenlevio.application
{
    /// <summary>
    /// Information on where Unity Assets (AssetBundles, but also single Asset Objects) are located in our Content Package
    /// </summary>
    public static class ContentConstants
    {
        /// <summary>
        /// Version of format of the asset bundle.
        /// </summary>
        public const int ASSET_BUNDLE_FORMAT_VERSION = 6;

        public const string BUNDLED_GENERAL_PACKAGE = "bundled_general_package";

        public const string CITY_MAP_SCENE_NAME = "CityMap";
        public const string CITY_MINIATURE_SCENE_NAME = "CityMiniature";
        public const string CITY_CONFIG_FOLDER = "CityConfigs";

        public const string GEN_SRC_CITY_CONFIG_FOLDER = "GenSrcCityConfigs";
        public const string SEGMENTED_LEVELS_CONFIG_FOLDER = "SegmentedLevelsConfigs";
        public const string SEGMENTED_LEVELS_CONFIG_ASSET = "SegmentedLevelContentDescriptionConfig";
        public const string MIRRORED_LEVELS_CONFIG_FOLDER = "MirroredLevelsConfigs";
        public const string MIRRORED_LEVELS_CONFIG_ASSET = "MirroredLevelContentDescriptionConfig";

        /// <summary>
        /// Prefixes are case-sensitive: GetPackageNameForCity("01_SF") gives "C_01_SF", and
        /// GetCityIdForCityPackage turns "C_01_SF" back into "01_SF".
        /// </summary>
        private const string CITY_PACKAGE_PREFIX = "C_";
        private const string CITY_MINIATURE_PACKAGE_PREFIX = "M_";
        private const string TIMED_EVENT_GENERAL_PACKAGE_PREFIX = "TEG_";
        private const string TIMED_EVENT_THEME_PACKAGE_PREFIX = "TET_";

        /// <summary>
        /// Holds "bundled_general_package", "C_01_SF", "M_01_SF" and "gen_src_world_hub". Referring
        /// to GEN_SRC_WORLD_HUB_PACKAGE before its declaration works because it is a compile-time
        /// constant.
        /// </summary>
        private static readonly List<string> _bundledPackages = new List<string>
        {
            BUNDLED_GENERAL_PACKAGE,
            GetPackageNameForCity("01_SF"),
            GetPackageNameForCityMiniature("01_SF"),
            GEN_SRC_WORLD_HUB_PACKAGE
        };

        public const string TIMED_EVENT_TREASURE_HUNT_OVERVIEW_SCENE_NAME = "OverviewBackground";
        public const string TIMED_EVENT_TREASURE_HUNT_LEVEL_SCENE_NAME = "LevelBackground";

        public const string TIMED_EVENT_SURVIVAL_OVERVIEW_FOLDER_NAME = "OverviewBackground";
        public const string TIMED_EVENT_SURVIVAL_LEVEL_BACKGROUND_FOLDER_NAME = "LevelBackground";
        public const string TIMED_EVENT_SURVIVAL_LEVEL_BACKGROUND_SUFFIX = "LevelBackground";
        public const string TIMED_EVENT_SURVIVAL_TUTORIAL_ANIMATION_SCENE_NAME = "TutorialAnimation";

        public const string CHARACTER_CUSTOMIZATION_HAT_IDS_FOLDER = "HatIds";
        public const string CHARACTER_CUSTOMIZATION_UI_FOLDER = "UI";
        public const string CHARACTER_CUSTOMIZATION_TEXTURE_FOLDER = "Texture";
        public const string CHARACTER_CUSTOMIZATION_ICON_FOLDER = "Icon";
        public const string CHARACTER_CUSTOMIZATION_DESCRIPTION_CONFIG_FILE_NAME = "DescriptionConfig";

        public const string COLLECTION_SET_PACKAGE = "collection_sets";

        public const string GEN_SRC_PACKAGE = "gen_src";
        public const string GEN_SRC_WORLD_HUB_PACKAGE = "gen_src_world_hub";

        public const string WATER = "Water";

        /// <summary>
        /// Returns the shared static list itself, so a caller that changes it changes it for every
        /// later caller.
        /// </summary>
        public static List<string> GetBundledPackages()
        {
            return _bundledPackages;
        }

        public static string GetPackageNameForCity(string cityId)
        {
            return CITY_PACKAGE_PREFIX + cityId;
        }

        public static string GetCityIdForCityPackage(string packageName)
        {
            // StartsWith(string) uses the current culture, and the check fails for a "c_" prefix
            // because it is case-sensitive.
            if (!packageName.StartsWith(CITY_PACKAGE_PREFIX))
            {
                throw new UnityEngine.UnityException("Not a city package: " + packageName);
            }

            // The input "C_" passes the check and gives an empty city id.
            return packageName.Substring(CITY_PACKAGE_PREFIX.Length);
        }

        public static string GetPackageNameForCityMiniature(string cityId)
        {
            return CITY_MINIATURE_PACKAGE_PREFIX + cityId;
        }

        public static string GetCityIdForCityMiniaturePackage(string packageName)
        {
            if (!packageName.StartsWith(CITY_MINIATURE_PACKAGE_PREFIX))
            {
                throw new UnityEngine.UnityException("Not a miniature package: " + packageName);
            }

            return packageName.Substring(CITY_MINIATURE_PACKAGE_PREFIX.Length);
        }

        public static string GetCityConfigNameForCity(string cityId)
        {
            // "01_SF" gives "01_SF_config". The prefix is not added here.
            return cityId + "_config";
        }

        public static string GetPackageNameForTimedEventGeneral(TimedEventConstants.Type timedEventType)
        {
            // The enum is concatenated by its name, unnormalized, so the package name keeps the
            // member's casing.
            return TIMED_EVENT_GENERAL_PACKAGE_PREFIX + timedEventType;
        }

        public static string GetAssetIdForTimedEventGeneralPackage(string packageName)
        {
            if (!packageName.StartsWith(TIMED_EVENT_GENERAL_PACKAGE_PREFIX))
            {
                throw new UnityEngine.UnityException("Not a timed event package: " + packageName);
            }

            return packageName.Substring(TIMED_EVENT_GENERAL_PACKAGE_PREFIX.Length);
        }
        
        public static string GetPackageNameForTimedEventTheme(TimedEventConstants.Type timedEventType, string timedEventContentId)
        {
            // The type and content id are joined with one underscore, giving
            // "TET_<type>_<contentId>".
            return $"{TIMED_EVENT_THEME_PACKAGE_PREFIX}{timedEventType}_{timedEventContentId}";
        }

        public static string GetAssetIdForTimedEventThemePackage(string packageName)
        {
            if (!packageName.StartsWith(TIMED_EVENT_THEME_PACKAGE_PREFIX))
            {
                throw new UnityEngine.UnityException("Not a timed event package: " + packageName);
            }

            // Only the prefix is stripped, so the result is the combined "<type>_<contentId>"
            // rather than the content id alone.
            return packageName.Substring(TIMED_EVENT_THEME_PACKAGE_PREFIX.Length);
        }
    }
}
