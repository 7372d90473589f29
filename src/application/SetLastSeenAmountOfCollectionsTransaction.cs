/*
 * Copies each set's CountCollected result into its lastSeenProgress field, for every set in
 * collections progress, whether or not it is active or claimed.
 */
namespace fenlevio.application
{
    public class SetLastSeenAmountOfCollectionsTransaction : BaseProgressTransaction
    {
        public SetLastSeenAmountOfCollectionsTransaction()
        {
        }
        
        public override void Execute(UserProgress progress)
        {
            var collectionProgress = progress.collectionsProgress;
            foreach (var setProgress in collectionProgress.sets)
            {
                var set = setProgress.Value;
                set.lastSeenProgress = set.CountCollected();
            }
        }
    }
}
