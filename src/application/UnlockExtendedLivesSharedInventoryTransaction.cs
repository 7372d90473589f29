/*
 * Marks extended lives as unlocked in the shared inventory held in user progress.
 */
namespace fenlevio.application
{
    public class UnlockExtendedLivesSharedInventoryTransaction : BaseProgressTransaction
    {
        public override void Execute(UserProgress progress)
        {
            progress.sharedInventory.hasUnlockedExtendedLives = true;
        }
    }
}
