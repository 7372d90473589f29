/*
 * Lets a debug override force a gameplay background. It builds a flat list of
 * "cityId|backgroundId" strings and maps a stored override index in that list back to its two ids.
 */
using System.Collections.Generic;

namespace fenlevio.application
{
	public static class DebugBackgroundOverrides
	{
		public const string PLAYER_PREFS_BACKGROUND_OVERRIDE = "PLAYER_PREFS_BACKGROUND_OVERRIDE";

		public static List<string> GetAllBackgrounds(WorldCitiesContentHelper worldCitiesContentHelper)
		{
			List<string> backgrounds = new List<string>();

			List<string> citiesWithRealContent = worldCitiesContentHelper.GetCityIdsWithRealContent();
			// The loop stops before the index returned by GetLastCityWithRealContentIndex, not at
			// the end of the list.
			for (int i = 0; i < worldCitiesContentHelper.GetLastCityWithRealContentIndex(); i++)
			{
				string cityId = citiesWithRealContent[i];

				List<string> cityGameplayBackgrounds = worldCitiesContentHelper.GetCityContentForId(cityId).GetGameplayBackgrounds();

				foreach (string cityGameplayBackground in cityGameplayBackgrounds)
				{
					backgrounds.Add(cityId + "|" + cityGameplayBackground);
				}
			}

			return backgrounds;
		}

		public static void GetBackgroundId(ContentService contentService, out string cityId, out string backgroundId)
		{
			string overrideKey = PLAYER_PREFS_BACKGROUND_OVERRIDE;
			int backgroundOverrideIndex = DebugOverrideHelper.GetPlayerPrefOverride(overrideKey);
			List<string> allBackgrounds = GetAllBackgrounds(contentService.GetWorldCities());

			// Any index outside the list, including a negative one, gives null for both ids.
			if (backgroundOverrideIndex >= 0 && backgroundOverrideIndex < allBackgrounds.Count)
			{
				string combinedId = allBackgrounds[backgroundOverrideIndex];
				// The split assumes neither id contains '|'. For example, "c2|bg3" gives city c2
				// and background bg3.
				cityId = combinedId.Split('|')[0];
				backgroundId = combinedId.Split('|')[1];
			}
			else
			{
				cityId = null;
				backgroundId = null;
			}
		}
	}
}
