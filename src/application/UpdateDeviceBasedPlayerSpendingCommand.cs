/*
 * Issues an UpdateDeviceBasedPlayerSpendingTransaction against progress; the transaction defines
 * the update.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class UpdateDeviceBasedPlayerSpendingCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        public UpdateDeviceBasedPlayerSpendingCommand()
        {
        }

        public void Execute ()
        {
            _userDataModel.ModifyProgress(new UpdateDeviceBasedPlayerSpendingTransaction());
        }
    }
}
