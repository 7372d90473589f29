/*
 * Migration from format 8 to 9 that replaces a completed AD_WHEEL_INTRO tutorial with completion
 * of the popup tutorial and both spin tutorials.
 */
namespace fenlevio.application {

    public class MigrateAdWheelTutorialProgress : BaseMigration<UserProgress> {

        public override int FromFormatVersion => 8;
        public override int ToFormatVersion => 9;

        public override void Execute(UserProgress data) {

            // Progress in which the intro was never completed is left unchanged.
            if (data.IsTutorialCompleted(Tutorials.AD_WHEEL_INTRO)) {
                data.tutorialsProgress.tutorialsCompleted.Remove(Tutorials.AD_WHEEL_INTRO);
                data.tutorialsProgress.tutorialsCompleted.Add(Tutorials.AD_WHEEL_POPUP);
                data.tutorialsProgress.tutorialsCompleted.Add(Tutorials.AD_WHEEL_SPIN_1);
                data.tutorialsProgress.tutorialsCompleted.Add(Tutorials.AD_WHEEL_SPIN_2);
            }
        }
    }
}
