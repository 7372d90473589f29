/*
 * Reads the last revealed monument's node path from the player's time-locked levels progress,
 * without changing it.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class GetLastRevealedMonumentCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        public NodePath Execute()
        {
            ITimeLockedLevelsProgressReadonly timeLockedLevelsProgress = _userDataModel.GetProgress().GetTimeLockedLevelsProgress();

            return timeLockedLevelsProgress.GetLastRevealedMonument();
        }
    }
}
