/*
 * Configures missions: the recommended-mission settings and the city badge configs, which are
 * keyed by badge type name. The recommended settings cover the unlock level, the gap between
 * auto-opens, a maximum count, and both non-repeatable and repeatable mission configs.
 */
namespace fenlevio.application
{
	using System;
	using System.Collections.Generic;

	[Serializable]
	public class RecommendedMissionsConfig
	{
		public int unlockLevel = 16;
		public int minMinutesBetweenAutoOpens = 360;
		public int maxCount = 6;
		public NonRepeatableMissionsConfig nonRepeatableMissions = new NonRepeatableMissionsConfig();
		public RepeatableMissionsConfig repeatableMissions = new RepeatableMissionsConfig();
	}

	[Serializable]
	public class MissionsConfig : IConfig
	{
		public RecommendedMissionsConfig recommendedMissions = new RecommendedMissionsConfig();
		/// <summary>
		/// Keys compare ordinally, so they must match the badge type's enum name exactly, including
		/// case.
		/// </summary>
		public Dictionary<string, CityBadgesConfig> cityBadges = new Dictionary<string, CityBadgesConfig>(StringComparer.Ordinal);

		public CityBadgesConfig GetCityBadgeConfig(CityBadge.Type badgeType)
		{
			CityBadgesConfig badgeConfig = null;
			// The enum's name is the key. A miss is logged as an error and the method returns
			// null.
			if (!cityBadges.TryGetValue(badgeType.ToString(), out badgeConfig))
			{
				SBDebug.LogError("Invalid config", "Can't get config for badge type: " + badgeType);
			}

			return badgeConfig;
		}
	}
}
