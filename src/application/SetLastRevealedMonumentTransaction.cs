/*
 * Stores the node path of the last revealed monument in the time-locked levels progress, replacing
 * any previous one.
 */
using fenlevio.city;

namespace fenlevio.application
{
    public class SetLastRevealedMonumentTransaction : BaseProgressTransaction
    {
        private readonly fenlevio.city.NodePath _lastRevealedMonument;

        public SetLastRevealedMonumentTransaction(fenlevio.city.NodePath lastRevealedMonument)
        {
            _lastRevealedMonument = lastRevealedMonument;
        }

        public override void Execute(UserProgress progress)
        {
            progress.timeLockedLevelsProgress.lastRevealedMonument = _lastRevealedMonument;
        }
    }
}
