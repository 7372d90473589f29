/*
 * Sets the flag in collections progress recording that the first collection info has been opened
 * automatically.
 */
namespace fenlevio.application
{
    public class SetHasSeenFirstCollectionInfoAutoOpenTransaction : BaseProgressTransaction
    {
        public SetHasSeenFirstCollectionInfoAutoOpenTransaction() { }

        public override void Execute(UserProgress progress)
        {
            var collectableBonusProgress = progress.collectionsProgress;

            collectableBonusProgress.hasSeenFirstInfoAutoOpen = true;
        }
    }
}
