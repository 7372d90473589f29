/*
 * Hands a level's progress for a node path to UserProgress.SetLevelProgress, which does the
 * storing. Unlike SetBuildingProgressTransaction, this works on the whole user progress.
 */
using fenlevio.city;

namespace fenlevio.application
{
    public class SetLevelProgressTransaction: BaseProgressTransaction
    {
        private readonly NodePath _nodePath;
        private readonly LevelProgress _levelProgress;

        public SetLevelProgressTransaction(NodePath nodePath, LevelProgress levelProgress)
        {
            _nodePath = nodePath;
            _levelProgress = levelProgress;
        }

        public override void Execute(UserProgress progress)
        {
            progress.SetLevelProgress(_nodePath, _levelProgress);
        }
    }
}
