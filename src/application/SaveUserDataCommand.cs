/*
 * Writes both halves of local user data, inventory first and then progress, through the local data
 * service.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class SaveUserDataCommand : BaseCommand
    {
        [Inject] protected ILocalUserDataService _userDataService;
        public virtual void Execute()
        {
            _userDataService.SaveInventory();
            _userDataService.SaveProgress();
        }
    }
}
