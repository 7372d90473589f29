/*
 * Migration from format 7 to 8 that removes the "TIMED_EVENT" entry from both the unlocked
 * features and the completed tutorials of the migrated progress.
 */
namespace fenlevio.application {

    public class MigrateTimedEventFeatureUnlockFlag : BaseMigration<UserProgress> {

        public override int FromFormatVersion => 7;
        public override int ToFormatVersion => 8;

        public override void Execute(UserProgress data) {
            data.tutorialsProgress.featuresUnlocked.Remove("TIMED_EVENT");
            data.tutorialsProgress.tutorialsCompleted.Remove("TIMED_EVENT");
        }
    }
}
