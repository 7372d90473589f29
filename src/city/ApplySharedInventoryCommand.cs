/*
 * Reconciles the extended-lives flag between the progress's shared inventory and the lives model.
 * If only the shared inventory has it, it runs UnlockExtendedLivesCommand and tracks an event. If
 * only the lives model has it, it copies the flag into the shared inventory and logs a warning.
 * When the two agree, it does nothing.
 */
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.city
{

public class ApplySharedInventoryCommand : BaseCommand
{
    [Inject]
    public CommandFactory _commandFactory { private get; set; }
    [Inject]
    public UserDataModel _userDataModel { private get; set; }
    [Inject]
    public ITrackingService _trackingService { private get; set; }

    public void Execute ()
    {
        var progress = _userDataModel.progress;
        var inventory = _userDataModel.inventory;

        if (progress.sharedInventory.hasUnlockedExtendedLives && !inventory.livesModel.hasBoughtExtendedLives)
        {
            _commandFactory.Get<UnlockExtendedLivesCommand>().Execute();
            _trackingService.TrackEvent("apply_extended_lives_from_shared_inventory", null);
        }
        else if (inventory.livesModel.hasBoughtExtendedLives && !progress.sharedInventory.hasUnlockedExtendedLives)
        {
            progress.sharedInventory.hasUnlockedExtendedLives = true;
            SBDebug.LogWarning("Applying extended lives to sharedInventory", null);
        }
    }
}
}
