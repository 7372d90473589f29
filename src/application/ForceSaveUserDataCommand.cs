/*
 * Writes inventory and then progress to local storage. Each one's saved signal is dispatched right
 * after its own save, so listeners only hear about data already written.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class ForceSaveUserDataCommand : BaseCommand
    {
        [Inject]
        protected ILocalUserDataService _userDataService;

        [Inject]
        protected ApplicationSignals _applicationSignals;

        public ForceSaveUserDataCommand()
        {
        }

        public void Execute ()
        {
            _userDataService.SaveInventory();
            _applicationSignals.userInventorySavedSignal.Dispatch();
            _userDataService.SaveProgress();
            _applicationSignals.userProgressSavedSignal.Dispatch();
        }
    }
}
