/*
 * Reconciles the extended-lives unlock between the shared inventory kept in user progress and the
 * lives model in the user inventory, copying it in whichever direction is missing. When both sides
 * agree, whether both set or both unset, it does nothing.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class ApplySharedInventoryCommand : BaseCommand
    {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ITrackingService _trackingService;

        public void Execute()
        {
            IUserProgressReadonly progress = _userDataModel.GetProgress();
            IUserInventoryReadonly inventory = _userDataModel.GetInventory();

            // The shared record says unlocked but this inventory never got it: run the full
            // unlock, which sets the inventory flag, refills lives, sets the shared flag again and
            // saves.
            if (progress.GetSharedInventory().HasUnlockedExtendedLives() &&
                !inventory.GetLivesModel().GetHasBoughtExtendedLives())
            {
                _commandFactory.Get<UnlockExtendedLivesCommand>().Execute();
                _trackingService.TrackEvent("apply_extended_lives_from_shared_inventory", null);
            }
            else if (inventory.GetLivesModel().GetHasBoughtExtendedLives() &&
                     !progress.GetSharedInventory().HasUnlockedExtendedLives())
            {
                // Only the progress side is written here, and no save command is run in this
                // branch.
                _userDataModel.ModifyProgress(new UnlockExtendedLivesSharedInventoryTransaction());
                SBDebug.LogWarning("Applying extended lives to sharedInventory", null);
            }
        }
    }
}
