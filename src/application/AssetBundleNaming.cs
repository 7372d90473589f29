/*
 * Builds asset bundle names by joining fixed prefixes or infixes with normalized ids, and some
 * names are constants that take no input. For example, SceneAssetBundle("C_01_SF", "Main Scene")
 * gives "c_01_sf__scn_main_scene". A null id throws when ToLowerInvariant is called on it.
 */
namespace fenlevio.application
{
    /// <summary>
    /// Helpers for creating predictable asset bundle names.
    /// since Unity only allows lower case asset bundle names, we normalize the package names accordingly.
    /// </summary>
    public static class AssetBundleNaming
    {
        /// <summary>
        /// ToLowerInvariant uses the invariant culture. Only spaces are replaced, and other characters pass
        /// through.
        /// </summary>
        public static string Normalize(string s)
        {
            // Normalize("Old Town") gives "old_town". Tabs and other whitespace are kept.
            return s.ToLowerInvariant().Replace(" ", "_");
        }

        public static string SceneAssetBundle(string package, string sceneId)
        {
            // The double underscore separates the package from the id, so a single underscore
            // inside a normalized package name stays unambiguous.
            return Normalize(package) + "__scn_" + Normalize(sceneId);
        }

        public static string DependencyAssetBundle(string package, string dependencyId)
        {
            return Normalize(package) + "__dep_" + Normalize(dependencyId);
        }

        public static string SpineCharacterAssetBundle(string characterId)
        {
            // The prefix is a fixed literal, and only the character id is normalized.
            return "00_spine_character_" + Normalize(characterId);
        }

        public static string CollectionSetAssetBundle(string collectionSetId)
        {
            return "collection_set_" + Normalize(collectionSetId);
        }

        public static string CollectionIconsAssetBundle()
        {
            return "collection_icons";
        }

        public static string GenSrcBuildingSpriteAssetBundle(string theme)
        {
            // Unlike the other builders, this one only lowercases, so "Sea Side" gives
            // "gensrc_bld_sea side" with the space kept.
            return "gensrc_bld_" + theme.ToLowerInvariant();
        }

        public static string GenSrcWorldHubMiniBuildingsAssetBundle()
        {
            return "gensrc_world_hub_mini_building";
        }
        
        
        public static string GenSrcWorldHubMiniBasesAssetBundle()
        {
            return "gensrc_world_hub_mini_bases";
        }
        
        public static string HatAssetBundle(string hatId)
        {
            return "hat_texture_" + Normalize(hatId);
        }
        
        public static string HatIconAssetBundle(string hatId)
        {
            return "hat_icon_" + Normalize(hatId);
        }

        public static string HatUIAssetBundle()
        {
            return "hat_ui";
        }

        public static string TimedEventThemeAssetBundle(TimedEventConstants.Type type, string timedEventContentId)
        {
            // The enum name is normalized like any id, so this name is always lowercase, unlike
            // the TET_ package names in ContentConstants.
            return "timed_event_theme_" + Normalize(type.ToString()) + "_" + Normalize(timedEventContentId);
        }
        
        public static string TimedEventGeneralAssetBundle(TimedEventConstants.Type type)
        {
            return "timed_event_general_" + Normalize(type.ToString());
        }
    }
}
