/*
 * Reacts to two signals during gameplay: a pause button press and a completed Facebook login.
 * Listeners are added in OnPostConstruct and removed in OnDeconstruct, so both handlers run only
 * between those two calls. Each handler starts a coroutine through the injected runner, and the
 * coroutine awaits a command taken from the inherited command factory to show a dialog.
 */
using System.Collections;

namespace fenlevio.gameplay
{
    public class GameplayUIController : foundation.BaseCommandController
    {
        [Inject]
        protected GameplayUISignals _gameplayUISignals;
        [Inject]
        protected ICoroutineRunner _coroutineRunner;
        [Inject]
        protected application.ModalDialogModel _modalDialogModel;
        [Inject]
        protected application.IFacebookService _facebookService;
        [Inject]
        protected application.ContextModel _contextModel;
        [Inject]
        protected FeatureFlags _featureFlags;
        [Inject]
        protected GameplayTutorialsModel _gameplayTutorialsModel;

        protected override void OnPostConstruct()
        {
            _gameplayUISignals.fromUI.pauseButtonPressed.AddListener(HandlePauseButtonPressed);
            _facebookService.LoginCompleteSignal.AddListener(HandleFacebookLogin);
        }

        protected override void OnDeconstruct()
        {
            _gameplayUISignals.fromUI.pauseButtonPressed.RemoveListener(HandlePauseButtonPressed);
            _facebookService.LoginCompleteSignal.RemoveListener(HandleFacebookLogin);
        }

        private void HandlePauseButtonPressed()
        {
            _coroutineRunner.StartRoutine(PauseDialogCoroutine());
        }

        private IEnumerator PauseDialogCoroutine()
        {
            bool hasLoadingScreen = application.LoadingRoot.IsBeingDisplayedOrLoaded();
            bool isDialogStackEmpty = _modalDialogModel.sceneRootStack.CanSuspendFromAsyncPopup();
            bool hasLightTutorial = _featureFlags.lightTutorials && _gameplayTutorialsModel.isLightTutorialRunning;

            // The pause dialog opens only when no loading screen is up and either the dialog stack
            // can be suspended or, with the light tutorials flag on, a light tutorial is running.
            // Otherwise the press does nothing.
            if (!hasLoadingScreen && (isDialogStackEmpty || hasLightTutorial))
            {
                yield return _commandFactory.Get<ShowGameplayPauseDialogCommand>().ExecuteAsync();
            }
        }

        private void HandleFacebookLogin()
        {
            // A valid current context and a logged-in state are both required before the bonus
            // check runs, so a login that did not reach LoggedIn shows no dialog.
            if (_contextModel.IsCurrentContextValid() && _facebookService.LoginState == LoginState.LoggedIn)
            {
                bool isFacebookBonusAvailable = _commandFactory.Get<application.IsFacebookConnectBonusAvailableCommand>()
                    .Execute(false);

                if (isFacebookBonusAvailable)
                {
                    _coroutineRunner.StartRoutine(ShowFacebookRewardsDialog());
                }
            }
        }

        private IEnumerator ShowFacebookRewardsDialog()
        {
            yield return _commandFactory.Get<application.ShowModalDialogCommand<application.FacebookConnectRewardsDialogRoot>>()
                .ExecuteAsync(null, null);
        }
    }
}
