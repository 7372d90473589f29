/*
 * Sets one collection, found by set id and its index within the set, to claimed. When the lookup
 * yields null, progress is left untouched and a warning is logged.
 */
namespace fenlevio.application
{
    public class SetCollectionClaimedTransaction : BaseProgressTransaction
    {
        private readonly string _setId;
        private readonly int _collectionSetIndex;

        public SetCollectionClaimedTransaction(string setId, int collectionSetIndex)
        {
            _setId = setId;
            _collectionSetIndex = collectionSetIndex;
        }

        public override void Execute(UserProgress progress)
        {
            // The null check below is the only validation here, so range checking of the index
            // rests on GetWritableSingleCollectionProgress.
            var singleCollectionProgress = progress.collectionsProgress.GetWritableSingleCollectionProgress(_setId, _collectionSetIndex);
            
            if (singleCollectionProgress != null)
            {
                singleCollectionProgress.isClaimed = true;
            }
            else
            {
                SBDebug.LogWarning($"Transaction Faield: Tried to claim invalid Collection path: {_setId}.{_collectionSetIndex}");
            }
        }
    }
}
