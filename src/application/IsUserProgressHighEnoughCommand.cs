using fenlevio.foundation;
using fenlevio.city;

namespace fenlevio.application {

    public class IsUserProgressHighEnoughCommand : BaseCommand {
        [Inject]
        protected UserDataModel _userDataModel;

        public IsUserProgressHighEnoughCommand() {
        }

        /// <summary>
        /// Returns true if the unlockLevel is already contained within the progress from the player.
        /// This is used for example for monetization promotion dialogs or features which unlock later in the game
        /// </summary>
        public bool Execute(int unlockLevel, int unlockCity = 1) {
            IUserProgressReadonly userProgress = _userDataModel.GetProgress();
            TierPath nodePath = userProgress.GetMaxTierPath();
            bool maxCityIsReached = nodePath.City > unlockCity;
            bool maxLevelIsReached = nodePath.City == unlockCity && nodePath.Level >= unlockLevel;
            bool isUserProgressHighEnough = maxCityIsReached || maxLevelIsReached;
            return isUserProgressHighEnough;
        }
    }
}
