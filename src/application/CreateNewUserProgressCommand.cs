/*
 * Replaces progress with a fresh UserProgress and also resets LocalHistory's progress, keeping the
 * two in step.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class CreateNewUserProgressCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        public CreateNewUserProgressCommand()
        {
        }

        public void Execute ()
        {
            SBDebug.AddBreadcrumb("Creating new UserProgress");

            _userDataModel.SetProgress(new UserProgress());
            LocalHistory.ResetLocalHistoryProgress();
        }
    }
}
