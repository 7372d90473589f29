/*
 * Replaces the stored inventory with a fresh UserInventory whose lives start at the configured
 * maximum, and leaves a breadcrumb for diagnostics.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class CreateNewUserInventoryCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected ConfigService _configService;

        public CreateNewUserInventoryCommand()
        {
        }

        public void Execute ()
        {
            SBDebug.AddBreadcrumb("Creating new UserInventory");

            UserInventory inventory = new UserInventory();
            // Starting at livesMax means a new player begins full, so UseLifeCommand starts the
            // refill timer on the first life used.
            inventory.livesModel.lives = _configService.GetConfig<LivesConfig>().livesMax;

            _userDataModel.SetInventory(inventory);
        }
    }
}
