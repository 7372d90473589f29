/*
 * Finds the lowest time-locked levels segment that is still locked at the last server time the
 * player's progress recorded for this check, using the time-locked levels config. The config's
 * result is returned unchanged, and the commands that call this treat null as nothing left locked.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class GetLowestTimeLockedLevelSegmentSeenCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected ConfigService _configService;

        public TimeLockedLevelsSegment Execute()
        {
            ITimeLockedLevelsProgressReadonly timeLockedProgress = _userDataModel.GetProgress().GetTimeLockedLevelsProgress();
            var lastServerTimeChecked = timeLockedProgress.GetLastServerTimeCheckedForTimeLockedMonuments();

            TimeLockedLevelsConfig timeLockedConfig = _configService.GetConfig<TimeLockedLevelsConfig>();
            TimeLockedLevelsSegment lowestLockedSegment = timeLockedConfig.GetLowestStillLockedSegment(lastServerTimeChecked);

            return lowestLockedSegment;
        }
    }
}
