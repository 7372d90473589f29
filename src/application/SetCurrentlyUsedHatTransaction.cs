/*
 * Equips a hat by id, then marks that hat as seen in the local history and saves the history right
 * away.
 */
namespace fenlevio.application
{
    public class SetCurrentlyUsedHatTransaction : BaseProgressTransaction
    {
        private readonly string _hatId;

        public SetCurrentlyUsedHatTransaction(string hatId)
        {
            _hatId = hatId;
        }

        public override void Execute(UserProgress progress)
        {
            // A locked, non-empty id only logs an error, and the hat is still equipped. An empty
            // or null id is stored without this check.
            if (!progress.customizationProgress.IsHatUnlocked(_hatId) &&
                !string.IsNullOrEmpty(_hatId))
            {
                SBDebug.LogError("Equipping a hat which was not unlocked before", _hatId);
            }

            progress.customizationProgress.currentlyUsedHatId = _hatId;
            LocalHistory.Instance.MarkHatSeen(_hatId);
            LocalHistory.Save();
        }
    }
}
