/*
 * Adds a given number of lives through a SetLivesTransaction built from the current count plus the
 * amount.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class AddLivesCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        public AddLivesCommand()
        {
        }

        public void Execute (int amount)
        {
            // Negative amounts are only logged and change nothing. There is no fullness check
            // here, so positive amounts can exceed the cap that AddLifeCappedCommand keeps.
            if (amount < 0)
            {
                SBDebug.LogError("AddLivesCommand should not reduce lives");
            }
            else
            {
                ILivesModelReadonly livesModel = _userDataModel.GetInventory().GetLivesModel();
                _userDataModel.ModifyInventory(new SetLivesTransaction(livesModel.GetLives() + amount));
            }
        }
    }
}
