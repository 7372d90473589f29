/*
 * Migration from format 4 to 5 that, for cities 7 and 8, handles a next city unlocked while the
 * city's last monument at level 60 has no building progress. Where the next city already has
 * progress, the migration fakes completion of the city. Where it has none, it relocks the next
 * city. Badge claims that the resulting progress does not support are then reset.
 */
using UnityEngine;
using fenlevio.city;

namespace fenlevio.application {

    public class MigrateNextCityUnlockedTooEarlyForVeniceOrDehli : BaseMigration<UserProgress> {

        private const int LAST_MONUMENT_LEVEL = 60;

        public override int FromFormatVersion => 4;
        public override int ToFormatVersion => 5;

        private static NodePath GetLastMonumentNodePath(int city) {
            return new NodePath(city, 1, LAST_MONUMENT_LEVEL);
        }

        /// <summary>
        /// City 7 runs first. If it drops citiesUnlocked to 7, the call for city 8 sees city 9 as
        /// locked and returns without changes.
        /// </summary>
        public override void Execute(UserProgress data) {
            FixNextCityUnlockedAndBadgesClaimedTooEarly(7, data);
            FixNextCityUnlockedAndBadgesClaimedTooEarly(8, data);
        }

        /// <summary>
        /// Example: with citiesUnlocked 8, no building at (7, 1, 60) but level progress at (8, 1,
        /// 1), city 7 is filled in up to level 60 instead of being relocked.
        /// </summary>
        private static void FixNextCityUnlockedAndBadgesClaimedTooEarly(int city, UserProgress data) {
            CityProgress cityProgress = data.GetCityProgressWritable(city);
            int nextCity = city + 1;
            var lastMonumentBuilt = cityProgress.GetBuildingProgress(GetLastMonumentNodePath(city)) != null;
            var nextCityIsUnlocked = data.worldProgress.citiesUnlocked >= nextCity;

            // lastMonument is built, so there was no issue
            if (lastMonumentBuilt)
                return;

            // migration only needed if next city is unlocked
            if (!nextCityIsUnlocked)
                return;

            // Either the next city was unlocked too early, or there was a level created in the next city which triggered the unlock
            var nextCityLevel = data.GetCityProgressWritable(nextCity).GetLevelProgress(new NodePath(nextCity, 1, 1));
            // Only the first level (nextCity, 1, 1) is checked to decide whether the next city was
            // started.
            var nextCityStarted = nextCityLevel != null;

            if (nextCityStarted) {
                CreateMissingProgressToFakeCityCompletion(city, cityProgress);
            }
            else {
                data.worldProgress.citiesUnlocked = city;
            }
            // These badge checks run on both paths. After the fill-in, only the
            // UpgradeAllFactories check at (city, 1, 31) and the DoAllTrades check at (city, 4, 4)
            // can still reset a claim.
            UnclaimTierBadge(city, CityBadge.Type.BeatAllTier1, cityProgress);
            UnclaimTierBadge(city, CityBadge.Type.BeatAllTier2, cityProgress);
            UnclaimTierBadge(city, CityBadge.Type.BeatAllTier3, cityProgress);
            UnclaimBuildingBadge(CityBadge.Type.BuildAllBuildings, cityProgress, GetLastMonumentNodePath(city));
            UnclaimBuildingBadge(CityBadge.Type.UpgradeAllFactories, cityProgress, new NodePath(city, 1, 31));
            UnclaimBuildingBadge(CityBadge.Type.DoAllTrades, cityProgress, new NodePath(city, 4, 4));
        }

        /// <summary>
        /// For levels 1 to 60 at (city, 1, level), missing level progress becomes LevelProgress(1,
        /// 1). Each multiple of 10 that has no building gets an empty BuildingProgress. Existing
        /// progress is never overwritten.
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
        /// Resets the claim when the last monument level has no level progress.
        /// </summary>
        private static void UnclaimTierBadge(int city, CityBadge.Type type, CityProgress cityProgress) {
            CityBadgeProgress badgeProgress = cityProgress.missionsProgress.GetWritableCityBadgeProgress(type);
            if (badgeProgress.isRewardClaimed && cityProgress.GetLevelProgress(GetLastMonumentNodePath(city)) == null) {
                badgeProgress.isRewardClaimed = false;
            }
        }

        /// <summary>
        /// Resets the claim when the building at checkPath has no progress.
        /// </summary>
        private static void UnclaimBuildingBadge(CityBadge.Type type, CityProgress cityProgress, NodePath checkPath) {
            CityBadgeProgress badgeProgress = cityProgress.missionsProgress.GetWritableCityBadgeProgress(type);
            if (badgeProgress.isRewardClaimed && cityProgress.GetBuildingProgress(checkPath) == null) {
                badgeProgress.isRewardClaimed = false;
            }
        }
    }
}
