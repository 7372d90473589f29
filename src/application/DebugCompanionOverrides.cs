/*
 * Lets a debug override force a companion. It lists the companion id of every city with real
 * content, skipping cities that have none, and replaces the caller's companion id with the entry
 * at a stored override index.
 */
using System.Collections.Generic;

namespace fenlevio.application
{
	public static class DebugCompanionOverrides
	{
		public const string PLAYER_PREFS_COMPANION_OVERRIDE = "PLAYER_PREFS_COMPANION_OVERRIDE";

		public static List<string> GetAllCompanions(ContentService contentService)
		{
			var companions = new List<string>();

			var worldCities = contentService.GetWorldCities();
			List<string> citiesWithRealContent = worldCities.GetCityIdsWithRealContent();

			for (var i = 0; i < citiesWithRealContent.Count; i++)
			{
				string cityId = citiesWithRealContent[i];
				var companionId = worldCities.GetCityContentForId(cityId).GetWorldCityConfig().companionId;
				if (companionId != null)
				{
					companions.Add(companionId);
				}
			}

			return companions;
		}

		public static void GetCompanionOverrideString(ContentService contentService,
			ref string companionId)
		{
			string overrideKey = PLAYER_PREFS_COMPANION_OVERRIDE;
			int companionIndex = DebugOverrideHelper.GetPlayerPrefOverride(overrideKey);
			List<string> allCompanions = GetAllCompanions(contentService);

			// An index outside the list leaves the caller's id as it was passed in, so the ref
			// parameter keeps its normal value.
			if (companionIndex >= 0 && companionIndex < allCompanions.Count)
			{
				companionId = allCompanions[companionIndex];
			}
		}
	}
}
