/*
 * Execute makes one pass over the city's level nodes. It counts the main-branch levels with at
 * least one tier beaten and checks every node's tiers. Then it unlocks each milestone the count
 * reaches, the tier achievements and the landmark achievement. The city index picks the per-city
 * ids from the two arrays, and index 0 or an index past their end gets none.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
	/// <summary>
	/// Reports the level and city achievements the current city's progress has earned: the
	/// main-branch level milestones, all landmarks built and all tiers beaten (the named cities
	/// are San Francisco, Paris and Hong Kong, cities 1 to 3). Reporting an achievement twice is
	/// harmless.
	/// </summary>
	public class UnlockCityAchievementsCommand : BaseCommand
	{
		[Inject]
		protected CityModel _cityModel;

		[Inject]
		protected IAchievementsService _achievementsService;

		/// <summary>
		/// Keys are counts of main-branch levels beaten. For example, a count of 25 unlocks the 1,
		/// 10 and 20 entries.
		/// </summary>
		private static readonly Dictionary<int, string> LEVEL_MILESTONES = new Dictionary<int, string>
		{
			{1, AchievementID.FINISH_LEVEL_01}, {10, AchievementID.FINISH_LEVEL_10}, {20, AchievementID.FINISH_LEVEL_20},
			{30, AchievementID.FINISH_LEVEL_30}, {40, AchievementID.FINISH_LEVEL_40}, {50, AchievementID.FINISH_LEVEL_50},
			{60, AchievementID.FINISH_LEVEL_60}, {70, AchievementID.FINISH_LEVEL_70}, {80, AchievementID.FINISH_LEVEL_80},
		};

		/// <summary>
		/// Indexed by city index. Slot 0 is null, so that index gets no per-city achievement.
		/// </summary>
		private static readonly string[] ALL_LANDMARKS = { null, AchievementID.BUILD_ALL_LANDMARKS_SF, AchievementID.BUILD_ALL_LANDMARKS_PA, AchievementID.BUILD_ALL_LANDMARKS_HK };
		private static readonly string[] ALL_TIERS = { null, AchievementID.BEAT_ALL_TIERS_SF, AchievementID.BEAT_ALL_TIERS_PA, AchievementID.BEAT_ALL_TIERS_HK };

		public void Execute()
		{
			CityConfig cityConfig = _cityModel.GetCityConfig();
			int cityIndex = _cityModel.GetCityIndex();

			int mainBranchLevelsBeaten = 0;
			// An empty level list counts as not all beaten, rather than as all beaten.
			bool allTiersBeaten = cityConfig.levelNodes.Count > 0;
			foreach (LevelNodeConfig levelNode in cityConfig.levelNodes)
			{
				int tiersBeaten = _cityModel.GetTiersBeaten(levelNode.path);
				if (tiersBeaten > 0 && levelNode.path.IsOnTheMainBranch())
				{
					mainBranchLevelsBeaten++;
				}
				// Any node, side branches included, with fewer tiers beaten than configured clears
				// the flag.
				if (tiersBeaten < levelNode.tiers.Count)
				{
					allTiersBeaten = false;
				}
			}

			foreach (var milestone in LEVEL_MILESTONES)
			{
				if (mainBranchLevelsBeaten >= milestone.Key)
				{
					_achievementsService.Unlock(milestone.Value);
				}
			}

			if (allTiersBeaten)
			{
				// Unlocked in any city, including one with no per-city id.
				_achievementsService.Unlock(AchievementID.BEAT_ALL_TIERS_FIRST);
				if (cityIndex < ALL_TIERS.Length && ALL_TIERS[cityIndex] != null)
				{
					_achievementsService.Unlock(ALL_TIERS[cityIndex]);
				}
			}

			// Same guard as the tiers: a city without monuments earns no landmark achievement.
			bool allLandmarksBuilt = cityConfig.monuments.Count > 0
				&& cityConfig.monuments.TrueForAll(monument => _cityModel.IsBuildingBuilt(monument.path));
			if (allLandmarksBuilt && cityIndex < ALL_LANDMARKS.Length && ALL_LANDMARKS[cityIndex] != null)
			{
				_achievementsService.Unlock(ALL_LANDMARKS[cityIndex]);
			}
		}
	}
}
