using System;
using fenlevio.city;

namespace fenlevio.application
{
    /// <summary>
    /// The remote content overrides: per level tier (key TierPath.ToString(), e.g. 001-001-004-2),
    /// per monument and builder (key NodePath.ToString()) and whole city configs per city id. The
    /// dictionaries come from ContentOverridesSlot and stay null when the config has no section.
    /// </summary>
    [Serializable]
    public class ContentOverridesConfig : ContentOverridesSlot, IConfig
    {
        /// <summary>
        /// Never null: a tier without an entry gets a disabled override.
        /// </summary>
        public LevelTierOverrides GetLevelTierOverridesAtPath(TierPath tierPath)
        {
            LevelTierOverrides result = null;
            if (levelTierOverrides != null)
            {
                levelTierOverrides.TryGetValue(tierPath.ToString(), out result);
            }
            return result ?? new LevelTierOverrides();
        }

        /// <summary>
        /// Never null: a monument without an entry gets a disabled override.
        /// </summary>
        public MonumentOverrides GetMonumentOverridesAtPath(NodePath nodePath)
        {
            MonumentOverrides result = null;
            if (monumentOverrides != null)
            {
                monumentOverrides.TryGetValue(nodePath.ToString(), out result);
            }
            return result ?? new MonumentOverrides();
        }

        /// <summary>
        /// Never null: a city without an entry gets a disabled wrapper.
        /// </summary>
        public CityConfigOverrideWrapper GetCityConfigOverride(string cityId)
        {
            CityConfigOverrideWrapper result = null;
            if (cityConfigOverrides != null && cityId != null)
            {
                cityConfigOverrides.TryGetValue(cityId, out result);
            }
            return result ?? new CityConfigOverrideWrapper();
        }
    }
}
