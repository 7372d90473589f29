/*
 * Migration from format 1 to 2 for city 1. It scans levels 1 to 96 at (1, 1, level) and reports
 * every one of those buildings as deleted to the helper. The furthest level with progress is
 * turned into a coin award queued as pending. Building progress at level 80 is re-created when the
 * player got past it.
 */
using System.Collections.Generic;
using fenlevio.city;

namespace fenlevio.application {

    public class MigrateProgressForNewSanFrancisco : BaseMigration<UserProgress> {

        public override int FromFormatVersion { get { return 1; } }
        public override int ToFormatVersion { get { return 2; } }

        public override void Execute(UserProgress data) {
            UserProgressMigrationHelper helper = new UserProgressMigrationHelper(data);
            CityProgress cityProgress = data.GetCityProgressWritable(1);

            int lastMonumentLevel = 96;

            // Step 1: Determine amount of progress
            int lastBuiltGroupStartLevel = 1;
            int lastMonumentStartLevel;
            // Every path in the range is passed to BuildingDeleted whether or not it has progress.
            // lastBuiltGroupStartLevel ends as the highest level with level progress, or 1 when
            // none has any.
            for (lastMonumentStartLevel = 1; lastMonumentStartLevel <= lastMonumentLevel; lastMonumentStartLevel++) {
                var checkPath = new NodePath(1, 1, lastMonumentStartLevel);
                if (helper.HasLevelProgressAt(checkPath)) {
                    lastBuiltGroupStartLevel = lastMonumentStartLevel;
                }
                helper.BuildingDeleted(checkPath);
            }

            // Step 2: Define award values
            Dictionary<int, int> awards = new Dictionary<int, int> {
                { 10, 50 },
                { 18, 400 },
                { 28, 400 },
                { 43, 400 },
                { 53, 500 },
                { 67, 400 },
                { 81, 500 }
            };
            // Step 3: Find total amount
            int amount = 0;
            // Awards add up for each threshold reached; e.g. a furthest level of 45 reaches 10,
            // 18, 28 and 43, giving 50 + 400 + 400 + 400 = 1250 coins. The maximum, at level 81 or
            // above, is 2650.
            foreach (var awardInfo in awards) {
                if (lastBuiltGroupStartLevel >= awardInfo.Key) {
                    amount += awardInfo.Value;
                }
            }
            // Step 4: Add to pendingCoins totalsum
            AwardPendingCoinsFromMigrationCommand.AddCoinsAsPending(amount);

            // Step 5: Simulate progress
            if (lastBuiltGroupStartLevel > 80) {
                // Only players whose furthest level is above 80 get building progress at (1, 1,
                // 80). The next migration (formats 2 to 3) reads this path to decide whether city
                // 2 is unlocked.
                cityProgress.SetBuildingProgress(new NodePath(1, 1, 80), new BuildingProgress());
            }
        }
    }
}
