/*
 * Adds progress for a newly unlocked collection set. Each collection gets one progress entry, and
 * each entry holds one false flag per collectable. The whole set is stored under the set id unless
 * that id is already present.
 */
using System.Collections.Generic;

namespace fenlevio.application
{
    public class RegisterNewCollectionSetTransaction : BaseProgressTransaction
    {
        private readonly CollectionSet _set;

        public RegisterNewCollectionSetTransaction(CollectionSet set)
        {
            _set = set;
        }

        public override void Execute(UserProgress progress)
        {
            // Create collectables data for all collections in this set
            var setCount = _set.collections.Count;
            // Lists are sized up front from the config counts. Entries follow the order of the set
            // config, so index i in the progress matches index i in the config.
            var collectionsProgress = new List<SingleCollectionProgress>(setCount);
            for (var collectionIndex = 0; collectionIndex < setCount; collectionIndex++)
            {
                var collectionProgress = new SingleCollectionProgress();
                var collection = _set.collections[collectionIndex];
                var collectablesCount = collection.collectables.Length;
                collectionProgress.collectables = new List<bool>(collectablesCount);
                // Example: a set whose two collections hold 3 and 4 collectables yields
                // [[false,false,false],[false,false,false,false]].
                for (var collectableIndex = 0; collectableIndex < collectablesCount; collectableIndex++)
                {
                    collectionProgress.collectables.Add(false);
                }

                collectionsProgress.Add(collectionProgress);
            }

            var collectableBonusProgress = progress.collectionsProgress;

            // The lists are built before this check. For an id that is already present they are
            // discarded, and the existing set progress with its collected flags stays unchanged.
            if (!collectableBonusProgress.sets.ContainsKey(_set.id))
            {
                var stucturedSet = new CollectionSetProgress();
                stucturedSet.isClaimed = false;
                stucturedSet.lastSeenProgress = 0;
                stucturedSet.daysPlayed = 0;
                stucturedSet.setConfig = _set; // Attach the set config in the set progress
                stucturedSet.collections = collectionsProgress;
                collectableBonusProgress.sets.Add(_set.id, stucturedSet);
            }
            else
            {
                SBDebug.LogWarning("RegisterNewCollectionSetTransaction: Set " + _set.id + " already unlocked!");
            }
        }
    }
}
