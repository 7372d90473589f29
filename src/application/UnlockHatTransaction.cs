/*
 * Unlocks a hat once. A hat not yet unlocked is added to both the unlocked and unclaimed lists and
 * marked new in the local history, and the history is saved.
 */
using System;

namespace fenlevio.application
{
    public class UnlockHatTransaction : BaseProgressTransaction
    {
        private readonly string _hatId;

        public UnlockHatTransaction(string hatId)
        {
            _hatId = hatId;
        }

        public override void Execute(UserProgress progress)
        {
            // An id that is already unlocked changes nothing, so a repeat call neither duplicates
            // list entries nor marks the hat new again.
            if (!progress.customizationProgress.unlockedHatIds.Contains(_hatId))
            {
                progress.customizationProgress.unlockedHatIds.Add(_hatId);
                progress.customizationProgress.unclaimedHatIds.Add(_hatId);
                LocalHistory.Instance.MarkHatNew(_hatId);
                LocalHistory.Save();
            }
        }
    }
}
