/*
 * Loads inventory and progress from local storage, then force-saves both, which also fires each
 * saved signal.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class LoadUserDataCommand : BaseCommand
    {
        [Inject]
        protected ILocalUserDataService _userDataService;

        public LoadUserDataCommand()
        {
        }

        public void Execute ()
        {
            _userDataService.LoadInventory();
            _userDataService.LoadProgress();
            _commandFactory.Get<ForceSaveUserDataCommand>().Execute();
        }
    }
}
