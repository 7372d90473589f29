/*
 * Migration from format 5 to 6 for cities 7 and 8. When the furthest unlocked city is that city
 * and its last monument at level 60 has building progress, it unlocks the following city.
 */
using UnityEngine;
using fenlevio.city;

namespace fenlevio.application {

    public class MigrateNextCityNotUnlockedForVeniceOrDehli : BaseMigration<UserProgress> {

        private const int LAST_MONUMENT_LEVEL = 60;

        public override int FromFormatVersion => 5;
        public override int ToFormatVersion => 6;

        private static NodePath GetLastMonumentNodePath(int city) {
            return new NodePath(city, 1, LAST_MONUMENT_LEVEL);
        }

        /// <summary>
        /// Cities are handled in order. A player at citiesUnlocked 7 with both last monuments built
        /// moves to 8 in the first call and then to 9 in the second.
        /// </summary>
        public override void Execute(UserProgress data) {
            EnsureNextCityUnlockedIfLastMonumentBuilt(7, data);
            EnsureNextCityUnlockedIfLastMonumentBuilt(8, data);
        }

        /// <summary>
        /// Acts only when citiesUnlocked equals city exactly; any higher or lower value is left
        /// untouched.
        /// </summary>
        private static void EnsureNextCityUnlockedIfLastMonumentBuilt(int city, UserProgress data) {
            // only fix if user is in the problematic situation
            if (data.worldProgress.citiesUnlocked == city) {
                var lastMonumentProgress = data.GetCityProgress(city).GetBuildingProgress(GetLastMonumentNodePath(city));  // null if not built
                var checkMonumentBuilt = lastMonumentProgress != null;
                if (checkMonumentBuilt) {
                    data.worldProgress.citiesUnlocked = city + 1;
                }
            }
        }
    }
}
