/*
 * When local history holds the safe-mode-after-error flag, this runs the soft update check, then
 * clears the flag and saves history so the check runs only once.
 */
using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CityStartupShowSoftUpdateAfterErrorCommand : AsyncCommand
    {
        protected override IEnumerator Run()
        {
            if (LocalHistory.Instance.isInSafeModeAfterError)
            {
                SBDebug.AddBreadcrumb("In safe mode");
                yield return _commandFactory.Get<CheckSoftUpdateCommand>().ExecuteAsync();
                LocalHistory.Instance.isInSafeModeAfterError = false;
                LocalHistory.Save();
            }
        }
    }
}
