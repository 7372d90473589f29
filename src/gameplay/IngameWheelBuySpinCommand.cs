/*
 * Applies a cooldown-reset transaction for the in-game wheel to the user's inventory and saves
 * user data straight away.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay {

    public class IngameWheelBuySpinCommand : BaseCommand {

        [Inject]
        protected UserDataModel _userDataModel;

        public void Execute() {
            IngameWheelResetCooldownTransaction cooldownTransaction = new IngameWheelResetCooldownTransaction();
            _userDataModel.ModifyInventory(cooldownTransaction);
            _commandFactory.Get<SaveUserDataCommand>().Execute();
        }
    }
}
