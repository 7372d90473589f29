/*
 * Spends one unclaimed collectable of a rarity to fill a single slot, addressed by set id,
 * collection index and collectable index. Execute decrements the rarity's unclaimed count, then
 * SetSlotCompleted walks the path into the writable set progress and sets that slot to true. A
 * zero count or an out-of-range path logs a warning; a missing rarity key is ignored without one.
 */
namespace fenlevio.application
{
    public class MoveUnclaimedIntoCollectionSetsTransaction : BaseProgressTransaction
    {
        private readonly CollectionsRarity _rarity;
        private readonly CollectableSlotPath _path;
        
        public MoveUnclaimedIntoCollectionSetsTransaction(CollectionsRarity rarity, CollectableSlotPath path)
        {
            _rarity = rarity;
            _path = path;
        }

        public override void Execute(UserProgress progress)
        {
            var collectionProgress = progress.collectionsProgress;
            var unclaimedCollectables = collectionProgress.unclaimed;
            
            var key = _rarity.ToString();
            
            if (unclaimedCollectables.ContainsKey(key))
            {
                var amount = unclaimedCollectables[key];
                if (amount > 0)
                {
                    // The count drops before the path is checked, so a path that SetSlotCompleted
                    // rejects still uses up one unclaimed collectable.
                    unclaimedCollectables[key] -= 1;
                    SetSlotCompleted(progress.collectionsProgress, _path);
                }
                else
                {
                    SBDebug.LogWarning($"Tried to claim into slot with no unclaimed collectables of rarity: {key}");
                }
            }
        }

        private void SetSlotCompleted(CollectionsProgress progress, CollectableSlotPath slotPath)
        {
            // Null here means no writable progress exists for the set id, which the warning branch
            // below handles.
            var writableSetProgress = progress.GetWritableProgressForCollectionSetId(slotPath.setId);

            if (writableSetProgress != null && slotPath.collectionIndex < writableSetProgress.collections.Count)
            {
                var completeCollection = writableSetProgress.collections[slotPath.collectionIndex];

                if (slotPath.collectableIndex < completeCollection.collectables.Count)
                {
                    // Filling a slot that is already true still consumes the unclaimed item.
                    completeCollection.collectables[slotPath.collectableIndex] = true;
                }
                else
                {
                    SBDebug.LogWarning($"Tried to claim into invalid slot collection index:{slotPath.collectableIndex}");
                }
            }
            else
            {
                SBDebug.LogWarning($"Tried to claim into invalid slot set index: {slotPath.collectionIndex}, setId: {slotPath.setId}");
            }
        }
    }
}
