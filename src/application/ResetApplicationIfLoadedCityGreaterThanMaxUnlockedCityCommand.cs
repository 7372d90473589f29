using fenlevio.foundation;

namespace fenlevio.application {
    /// <summary>
    /// After a player reset, the loaded city might be bigger than the max unlocked city.
    /// So the app needs to be reset (relaunched) or there might be errors.
    /// 
    /// For this to avoid running into illegal states, the application will be restarted with the max unlocked city.
    /// </summary>
    public class ResetApplicationIfLoadedCityGreaterThanMaxUnlockedCityCommand : BaseCommand {

        [Inject]
        protected UserDataModel _userDataModel;
        [Inject]
        protected ContentService _contentService;

        public ResetApplicationIfLoadedCityGreaterThanMaxUnlockedCityCommand() {
        }

        public bool Execute() {
            int maxUnlockedCity = _userDataModel.GetProgress().GetWorldProgress().GetCitiesUnlocked();
            int loadedCity = _contentService.GetCurrentCityContent().GetWorldCityConfig().cityIndex;

            // Example: with 2 cities unlocked and city 3 loaded, progress is set back to city 2
            // before restarting.
            if (loadedCity > maxUnlockedCity) {
                // Correcting last city, so if we run into this scenario we won't do this a second time
                _userDataModel.ModifyProgress(new SetCurrentCityTransaction(maxUnlockedCity));
                // Saving before the reset makes the relaunch read the corrected city instead of
                // the loaded one.
                _commandFactory.Get<ForceSaveUserDataCommand>().Execute();
                SBDebug.LogWarning("Loaded city > max city, probably a player reset has happened", "loaded: " + loadedCity + " max: " + maxUnlockedCity);
                ApplicationController.Reset();
                // Returns true so the caller can tell that the application is being reset.
                return true;
            }

            return false;
        }
    }
}
