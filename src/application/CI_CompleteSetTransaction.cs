/*
 * Sets every collectable in one set to collected, and sets the claimed flag of the set and of each
 * of its collections to a given value, for CI builds only. Execute is empty, so the work runs only
 * when a caller invokes CI_Execute directly. The compiler drops such calls unless
 * SPIRIT_BUBBLES_CI is defined.
 */
using System.Diagnostics;

namespace fenlevio.application
{
    public class CI_CompleteSetTransaction : BaseProgressTransaction
    {
        private readonly string _setId;
        private readonly bool _claimed;

        public CI_CompleteSetTransaction(string setId, bool isClaimed)
        {
            _setId = setId;
            _claimed = isClaimed;
        }

        public override void Execute(UserProgress progress)
        {
            //Does nothing by default since this is a CI only transaction
        }

        [Conditional("SPIRIT_BUBBLES_CI")]
        public void CI_Execute(UserProgress progress)
        {
            var collectionsProgress = progress.collectionsProgress;
            // Indexing the dictionary throws KeyNotFoundException if the set id has no progress
            // entry.
            var setProgress = collectionsProgress.sets[_setId];
            
            foreach (var collectionProgress in setProgress.collections)
            {
                collectionProgress.isClaimed = _claimed;
                
                for (var j = 0; j < collectionProgress.collectables.Count; j++)
                {
                    collectionProgress.collectables[j] = true;
                }
            }
            
            setProgress.isClaimed = _claimed;
        }
    }
}
