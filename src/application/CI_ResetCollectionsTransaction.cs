/*
 * Wipes all collection progress: sets, duplicates and unclaimed counts are emptied, and the
 * last-seen dialog time and first-info flag are reset. Execute forwards to CI_Execute, but the
 * compiler removes that call unless SPIRIT_BUBBLES_CI is defined, so in other builds the
 * transaction changes nothing.
 */
using System.Diagnostics;

namespace fenlevio.application
{
    public class CI_ResetCollectionsTransaction : BaseProgressTransaction
    {
        public CI_ResetCollectionsTransaction()
        {
        }

        public override void Execute(UserProgress progress)
        {
            //Does nothing by default since this is a CI only transaction
            CI_Execute(progress);
        }

        [Conditional("SPIRIT_BUBBLES_CI")]
        private void CI_Execute(UserProgress progress)
        {
            var collectionsProgress = progress.collectionsProgress;
            
            collectionsProgress.sets.Clear();
            collectionsProgress.duplicates.Clear();
            collectionsProgress.unclaimed.Clear();
            collectionsProgress.lastSeenDialog = System.DateTime.MinValue;
            collectionsProgress.hasSeenFirstInfoAutoOpen = false;
        }
    }
}
