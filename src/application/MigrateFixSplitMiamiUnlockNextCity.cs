/*
 * Migration from format 6 to 7 that repairs cities 7, 8 and 9 when the next city is unlocked
 * although the city's last monument at level 60 has no building progress. If the next city was
 * already started, it fills in the missing progress of the city; otherwise it relocks the next
 * city. In both cases it then unclaims completion badges whose condition still fails.
 */
using UnityEngine;
using fenlevio.city;

namespace fenlevio.application {

    public class MigrateFixSplitMiamiUnlockNextCity : BaseMigration<UserProgress> {

        private const int LAST_MONUMENT_LEVEL = 60;

        public override int FromFormatVersion => 6;
        public override int ToFormatVersion => 7;

        private static NodePath GetLastMonumentNodePath(int city) {
            return new NodePath(city, 1, LAST_MONUMENT_LEVEL);
        }

        /// <summary>
        /// Order matters here. If city 7 is relocked so that citiesUnlocked becomes 7, the checks
        /// for cities 8 and 9 then find their next city locked and return early.
        /// </summary>
        public override void Execute(UserProgress data) {
            FixNextCityUnlockedAndBadgesClaimedTooEarly(7, data);
            FixNextCityUnlockedAndBadgesClaimedTooEarly(8, data);
            FixNextCityUnlockedAndBadgesClaimedTooEarly(9, data);
        }

        /// <summary>
        /// Example: with citiesUnlocked 9, no building progress at (8, 1, 60) and no level progress
        /// at (9, 1, 1), the call for city 8 sets citiesUnlocked to 8 and then checks the badges.
        /// </summary>
        private static void FixNextCityUnlockedAndBadgesClaimedTooEarly(int city, UserProgress data) {
            CityProgress cityProgress = data.GetCityProgressWritable(city);
            int nextCity = city + 1;
            bool lastMonumentBuilt = cityProgress.GetBuildingProgress(GetLastMonumentNodePath(city)) != null;
            bool nextCityIsUnlocked = data.worldProgress.citiesUnlocked >= nextCity;

            // lastMonument is built, so there was no issue
            if (lastMonumentBuilt)
                return;

            // migration only needed if next city is unlocked
            if (!nextCityIsUnlocked)
                return;

            // The next city counts as started only if its first level (nextCity, 1, 1) has level
            // progress.
            var nextCityLevel = data.GetCityProgressWritable(nextCity).GetLevelProgress(new NodePath(nextCity, 1, 1));
            bool nextCityStarted = nextCityLevel != null;

            if (nextCityStarted) {
                CreateMissingProgressToFakeCityCompletion(city, cityProgress);
            }
            else {
                data.worldProgress.citiesUnlocked = city;
            }
            // After the fake completion, level and building progress exist at (city, 1, 60), so
            // the tier and build-all badges stay claimed. Only the factory badge at (city, 1, 31)
            // and the trade badge at (city, 4, 4) can still lose their claim, since the fill-in
            // never creates those paths.
            UnclaimTierBadge(city, CityBadge.Type.BeatAllTier1, cityProgress);
            UnclaimTierBadge(city, CityBadge.Type.BeatAllTier2, cityProgress);
            UnclaimTierBadge(city, CityBadge.Type.BeatAllTier3, cityProgress);
            UnclaimBuildingBadge(CityBadge.Type.BuildAllBuildings, cityProgress, GetLastMonumentNodePath(city));
            UnclaimBuildingBadge(CityBadge.Type.UpgradeAllFactories, cityProgress, new NodePath(city, 1, 31));
            UnclaimBuildingBadge(CityBadge.Type.DoAllTrades, cityProgress, new NodePath(city, 4, 4));
        }

        /// <summary>
        /// Adds LevelProgress(1, 1) for each missing level from 1 to 60 at (city, 1, level). It
        /// also adds an empty BuildingProgress at every tenth level (10, 20, ..., 60) that lacks
        /// one. Existing entries are kept.
        /// </summary>
        private static void CreateMissingProgressToFakeCityCompletion(int city, CityProgress cityProgress) {
            for (int level = 1; level <= LAST_MONUMENT_LEVEL; level++) {
                var path = new NodePath(city, 1, level);
                if (cityProgress.GetLevelProgress(path) == null) {
                    cityProgress.SetLevelProgress(path, new LevelProgress(1, 1));
                }
                if (level % 10 == 0 && cityProgress.GetBuildingProgress(path) == null) {
                    cityProgress.SetBuildingProgress(path, new BuildingProgress());
                }
            }
        }

        /// <summary>
        /// Unclaims the tier badge when its reward is claimed but the last monument level (city, 1,
        /// 60) has no level progress.
        /// </summary>
        private static void UnclaimTierBadge(int city, CityBadge.Type type, CityProgress cityProgress) {
            CityBadgeProgress badgeProgress = cityProgress.missionsProgress.GetWritableCityBadgeProgress(type);
            if (badgeProgress.isRewardClaimed && cityProgress.GetLevelProgress(GetLastMonumentNodePath(city)) == null) {
                badgeProgress.isRewardClaimed = false;
            }
        }

        /// <summary>
        /// Unclaims the badge when its reward is claimed but checkPath has no building progress.
        /// </summary>
        private static void UnclaimBuildingBadge(CityBadge.Type type, CityProgress cityProgress, NodePath checkPath) {
            CityBadgeProgress badgeProgress = cityProgress.missionsProgress.GetWritableCityBadgeProgress(type);
            if (badgeProgress.isRewardClaimed && cityProgress.GetBuildingProgress(checkPath) == null) {
                badgeProgress.isRewardClaimed = false;
            }
        }
    }
}
