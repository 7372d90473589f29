/*
 * Names generated cities and maps their ids back to indices. Ids are the GEN_ prefix plus a
 * three-digit index; city 21 has its own layout config and every other index uses CityLayout20.
 */
using System;

namespace fenlevio.application
{
    public static class GeneratorConstants
    {
        const string CITY_ID_PREFIX = "GEN_";
        public const string CITY_ID_FORMAT = "GEN_{0:D3}";

        const string CITY_CONFIG_FORMAT_20 = "CityLayout20";
        const string CITY_CONFIG_FORMAT_21 = "CityLayout21";

        public static bool IsGeneratedCityId(string cityId)
        {
            return cityId.StartsWith(GeneratorConstants.CITY_ID_PREFIX);
        }

        public static int GenCityIndexFromId(string cityId)
        {
            // Strips every GEN_ occurrence and parses what remains, so GEN_007 gives 7; a
            // non-numeric remainder makes Int32.Parse throw.
            return Int32.Parse(cityId.Replace(GeneratorConstants.CITY_ID_PREFIX, String.Empty));
        }

        public static string GenSrcConfigName(int cityIndex)
        {
            if(cityIndex == 21) {
                return CITY_CONFIG_FORMAT_21;
            }
            return CITY_CONFIG_FORMAT_20;
        }
    }
}
