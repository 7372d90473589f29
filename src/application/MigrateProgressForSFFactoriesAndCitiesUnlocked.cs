/*
 * Migration from format 2 to 3 for city 1. It sets the resource type of the factories at levels
 * 11, 21 and 41 to Common, Rare and Epic. It sets citiesUnlocked to 2 when building progress
 * exists at (1, 1, 80).
 */
using fenlevio.city;

namespace fenlevio.application {

    public class MigrateProgressForSFFactoriesAndCitiesUnlocked : BaseMigration<UserProgress> {

        public override int FromFormatVersion => 2;
        public override int ToFormatVersion => 3;

        public override void Execute(UserProgress data) {
            FixFactories(data);
            FixCitiesUnlocked(data);
        }

        private static void FixFactories(UserProgress data) {
            CityProgress cityProgress = data.GetCityProgressWritable(1);
            FixFactory(cityProgress, new NodePath(1, 1, 11), Resource.Type.Common);
            FixFactory(cityProgress, new NodePath(1, 1, 21), Resource.Type.Rare);
            FixFactory(cityProgress, new NodePath(1, 1, 41), Resource.Type.Epic);
        }

        private static void FixFactory(CityProgress cityProgress, NodePath path, Resource.Type resourceType) {
            BuildingProgress building = cityProgress.GetWritableBuildingProgress(path);
            // Buildings that were never built or have no factory state are skipped, so this step
            // creates no progress.
            if (building != null && building.factoryProgress != null) {
                building.factoryProgress.resourceType = resourceType;

            }
        }

        private static void FixCitiesUnlocked(UserProgress data) {
            ICityProgressReadonly cityProgress = data.GetCityProgress(1);
            bool lastMonumentBuilt = cityProgress.GetBuildingProgress(new NodePath(1, 1, 80)) != null;
            // Assigns 2 directly rather than taking a maximum, so whatever value was stored before
            // is replaced.
            if (lastMonumentBuilt) {
                data.worldProgress.citiesUnlocked = 2;
            }
        }
    }
}
