using System;
using UnityEngine;
using fenlevio;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    /// <summary>
    /// <b>SbsUnlockTimeLockedContentCommand </b> Called when timer finishes by TimedLockedSegmentUnlockHelper.
    /// </summary>
    public class SbsUnlockTimeLockedContentCommand : BaseCommand
    {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ConfigService _configService;
        [Inject] protected ContentService _contentService;

        public SbsUnlockTimeLockedContentCommand()
        {

        }
        public void Execute(NodePath nodePath)
        {
            // Get segment info using node path:
            TimeLockedLevelsSegment segment = _configService.GetConfig<TimeLockedLevelsConfig>().GetTimeLockedSegmentForNodePath(nodePath);
            // A node path with no time-locked segment leaves stored progress untouched.
            if( segment != null){
                // Found Segment: Unlocking levels using config:
                // override server time with segment.unlockDateTime + 1 minute
                long unlockTimestamp = segment.unlockUnixTimestamp;
                DateTime unlockDateTime = DateTimeHelper.UnixTimeStampToDateTime(unlockTimestamp);

                // add a minute to be sure we don't break the levels because of 1 seconds
                // Save last override server time to user data:
                _userDataModel.ModifyProgress(new SetServerTimeForTimeLockedLevelsTransaction(unlockDateTime.AddMinutes(1d)));
            }
        }
    }
}
