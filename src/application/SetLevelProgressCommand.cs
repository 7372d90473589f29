/*
 * Stores a level's progress. When the node already has progress, the new value is merged with it;
 * when it has none, the new value is stored as is.
 */
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class SetLevelProgressCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        public SetLevelProgressCommand()
        {
        }

        public void Execute (NodePath nodePath, LevelProgress newProgress)
        {
            int city = nodePath.city;
            ICityProgressReadonly cityProgress = _userDataModel.GetProgress().GetCityProgress(city);
            ILevelProgressReadonly oldProgress = cityProgress.GetLevelProgress(nodePath);
            LevelProgress mergedProgress = null;
            if (oldProgress == null)
            {
                mergedProgress = newProgress;
            }
            else
            {
                // LevelProgress.Merge decides how old and new values combine, and the merged
                // result replaces the stored entry.
                mergedProgress = LevelProgress.Merge(oldProgress, newProgress);
            }
              
            _userDataModel.ModifyProgress(new SetLevelProgressTransaction(nodePath, mergedProgress));
        }
    }
}
