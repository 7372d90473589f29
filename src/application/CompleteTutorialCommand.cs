/*
 * Marks a tutorial completed, applying a CompleteTutorialTransaction only when progress does not
 * already record it, so repeated calls add no transaction.
 */
using fenlevio.foundation;

namespace fenlevio.application {
    public class CompleteTutorialCommand : BaseCommand {
        [Inject]
        protected UserDataModel     _userDataModel;

        public void Execute (string tutorial) {

            if (!_userDataModel.GetProgress().IsTutorialCompleted(tutorial)) {
                _userDataModel.ModifyProgress(new CompleteTutorialTransaction(tutorial));
            }
        }
    }
}
