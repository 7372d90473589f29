/*
 * Stores a server time supplied by the caller as the last server time checked for time-locked
 * monuments; no clock is read here.
 */
using System;

namespace fenlevio.application
{
    public class SetServerTimeForTimeLockedLevelsTransaction : BaseProgressTransaction
    {
        private readonly DateTime _serverTimeNow;

        public SetServerTimeForTimeLockedLevelsTransaction(DateTime serverTimeNow)
        {
            _serverTimeNow = serverTimeNow;
        }

        public override void Execute(UserProgress progress)
        {
            progress.timeLockedLevelsProgress.lastServerTimeCheckedForTimeLockedMonuments = _serverTimeNow;
        }
    }
}
