/*
 * Builds the text naming the lowest and highest level at which a building's builders are found.
 */
using fenlevio.city.config;

namespace fenlevio.city
{
    /// <summary>
    /// Helper class for the text building showing where builders can be found.
    /// </summary>
    public static class BuildersTextHelper
    {
        public static string GetBuildersLocationText(IBuildersDependentConfig buildingConfig)
        {
            // Starts at the extreme values so the first builder sets both bounds. With builders at
            // levels 7, 3 and 5, the text gets 3 and 7. With no builders, the loop never runs and
            // the text is formatted with int.MaxValue and int.MinValue.
            int minLevel = int.MaxValue;
            int maxLevel = int.MinValue;
            foreach (var builderLocation in buildingConfig.GetBuilders())
            {
                if (builderLocation.tierPath.Level < minLevel)
                {
                    minLevel = builderLocation.tierPath.Level;
                }

                if (builderLocation.tierPath.Level > maxLevel)
                {
                    maxLevel = builderLocation.tierPath.Level;
                }
            }

            return L.Format(LocaKeys.CITY_collect_builders_from_to, minLevel, maxLevel);
        }
    }
}
