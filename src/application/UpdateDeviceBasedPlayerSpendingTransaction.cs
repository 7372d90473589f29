/*
 * Asks the shared inventory to update device-based player spending; all of the logic is in
 * UpdateDeviceBasedPlayerSpending.
 */
namespace fenlevio.application
{
    public class UpdateDeviceBasedPlayerSpendingTransaction : BaseProgressTransaction
    {
        public UpdateDeviceBasedPlayerSpendingTransaction()
        {
        }

        public override void Execute(UserProgress progress)
        {
            progress.sharedInventory.UpdateDeviceBasedPlayerSpending();
        }
    }
}
