/*
 * Grants extended lives: sets the inventory flag and refills lives, marks the shared inventory as
 * unlocked, then saves both inventory and progress.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class UnlockExtendedLivesCommand : BaseCommand
    {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ConfigService _configService;

        public void Execute()
        {
            var livesConfig = _configService.GetConfig<LivesConfig>();
            _userDataModel.ModifyInventory(new UnlockExtendedLivesTransaction(livesConfig));
            _userDataModel.ModifyProgress(new UnlockExtendedLivesSharedInventoryTransaction());
            // Saving after both transactions means the two flags are written together.
            _commandFactory.Get<SaveUserDataCommand>().Execute();
        }
    }
}
