using fenlevio.foundation;

namespace fenlevio.application {
    public class UnlockFeatureCommand : BaseCommand {
        [Inject]
        protected UserDataModel _userDataModel;

        /// <summary>
        /// Idempotent: an already unlocked feature leaves progress untouched.
        /// </summary>
        public void Execute(string feature) {
            if (!_userDataModel.GetProgress().IsFeatureUnlocked(feature)) {
                _userDataModel.ModifyProgress(new UnlockFeatureTransaction(feature));
            }
        }
    }
}
