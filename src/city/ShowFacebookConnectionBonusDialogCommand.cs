/*
 * Records in local history that the bonus dialog was shown, keyed by the last unlocked main-branch
 * level, and saves before any dialog opens. A logged-in player sees the reward dialog, with
 * resource bar labels frozen around it; anyone else sees the connect-bonus dialog. The command
 * completes when the modal dialog command completes.
 */
using System.Collections;

using Alsanor.Signals;

using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class ShowFacebookConnectionBonusDialogCommand : AsyncCommand
    {
        [Inject]
        protected CityModel _cityModel;

        [Inject]
        protected IFacebookService _facebookService;

        protected override IEnumerator Run()
        {
            SBDebug.AddBreadcrumb("FacebookConnectBonusDialog");

            var lastUnlockedNode = _cityModel.GetLastUnlockedMainBranchLevelPath();
            
            LocalHistory.Instance.OnShowFacebookConnectionBonus(lastUnlockedNode);
            LocalHistory.Save();
            
            if (_facebookService.LoginState == LoginState.LoggedIn)
            {
                // Labels stay frozen only while the reward dialog is open; unfreeze runs once its
                // modal command has finished.
                _commandFactory.Get<FreezeResourceBarLabelsCommand>().Execute();
                yield return _commandFactory.Get<ShowModalDialogCommand<FacebookConnectRewardsDialogRoot>>().ExecuteAsync();
                _commandFactory.Get<UnfreezeResourceBarLabelsCommand>().Execute();
            }
            else
            {
                yield return _commandFactory.Get<ShowModalDialogCommand<FacebookConnectBonusDialogRoot>>().ExecuteAsync();
            }
        }
    }
}
