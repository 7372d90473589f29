/*
 * Offers extra shots during gameplay through one of three modal dialogs and, if the player
 * accepts, applies the first prepared package. The dialog depends first on whether the inventory
 * holds extra shot packages, then on the upsell feature flag; otherwise the single package dialog
 * is used. For the whole of Run it listens to objective changes and unscaled updates. A completed
 * objective flags a restart and dismisses the dialog. After 20 unscaled seconds gameplay is paused
 * for game logic, and Run lifts that pause before it returns.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class ExtraShotsSequenceCommand : BaseExtraShotsSequenceCommand
    {
        [Inject] protected GameplaySignals _gameplaySignals;
        [Inject] protected IUpdateEngine _updateEngine;
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject] protected ObjectivesModel _objectivesModel;
        [Inject] protected LevelModel _levelModel;
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ConfigService _configService;

        /// <summary>
        /// Unscaled seconds added up since Run began listening; nothing resets it.
        /// </summary>
        private float _timeOutCountdown;
        private bool _isPausedDueToTimeOut;
        /// <summary>
        /// Set when the objective completes before a dialog root exists, so the configure callback
        /// dismisses the dialog as soon as it appears.
        /// </summary>
        private bool _shouldDismissOnAppearance;
        /// <summary>
        /// Root of the dialog being shown; unset until a configure callback runs.
        /// </summary>
        private AnimatedModalSceneRoot _extraShotsDialog;
        private const float TIME_OUT = 20F;

        protected override IEnumerator Run()
        {
            _gameplaySignals.objectiveStateChangedSignal.AddListener(HandleObjectiveStateChanged);
            _updateEngine.UnscaledUpdateSignal.AddListener(HandleUnscaledUpdate);

            var extraShotsPackages = _commandFactory.Get<PrepareExtraShotsPanelConfigCommand>().Execute();
            // Only this first prepared package is applied on acceptance, whichever dialog was
            // shown.
            var singlePackage = extraShotsPackages[0];

            var inventory = _userDataModel.GetInventory();
            var extraShotsInventory = inventory.GetExtraShotsInventory();
            var extraPackagesInInventory = extraShotsInventory.GetExtraShotsPackages();
            var hasExtraShots = false;
            if (extraPackagesInInventory > 0)
            {
                var dialogCommand = _commandFactory.Get<ShowModalDialogCommand<GameplayExtraShotsInventoryDialogRoot>>();
                yield return dialogCommand.ExecuteAsync((root) =>
                {
                    _extraShotsDialog = root;
                    root.Configure(_levelModel.gameplayParameters, extraShotsInventory);
                    if (_shouldDismissOnAppearance)
                    {
                        root.Dismiss(DefaultModalUserAction.Cancel);
                    }
                });
                
                // Only Ok uses up an owned package; any other action, including the cancel forced
                // by a completed objective, leaves the inventory as it was.
                if (dialogCommand.UserAction == DefaultModalUserAction.Ok)
                {
                    _userDataModel.ModifyInventory(new UseExtraShotsPackageTransaction());
                    hasExtraShots = true;
                }
                
            }
            else if (_featureFlags.upsellExtraShots)
            {
                var extraShotsConfig =  _configService.GetConfig<UpsellExtraShotsConfig>();
                var dialogCommand = _commandFactory.Get<ShowModalDialogCommand<GameplayExtraShotBundlesDialogRoot>>();
                
                yield return dialogCommand.ExecuteAsync((root) =>
                {
                    _extraShotsDialog = root;
                    root.Configure(_levelModel.gameplayParameters, extraShotsConfig, false);
                    root.TrackHardCurrencyFunnel();
                    if (_shouldDismissOnAppearance)
                    {
                        root.Dismiss(DefaultModalUserAction.Cancel);
                    } 
                });
                
                // Only Ok counts as getting extra shots; this path changes no inventory in this
                // command.
                hasExtraShots =   dialogCommand.UserAction == DefaultModalUserAction.Ok;
            }
            else
            {
                var dialogCommand = _commandFactory.Get<ShowModalDialogCommand<GameplayExtraShotsSinglePackageDialogRoot>>();
                yield return dialogCommand.ExecuteAsync((root) =>
                {
                    _extraShotsDialog = root;
                    root.Configure(singlePackage, _levelModel.gameplayParameters, false);
                    root.TrackHardCurrencyFunnel();
                    if (_shouldDismissOnAppearance)
                    {
                        root.Dismiss(DefaultModalUserAction.Cancel);
                    }
                });
                hasExtraShots =  dialogCommand.UserAction == DefaultModalUserAction.Ok;
            }
         
            if (hasExtraShots)
            {
                SetExtraShotsPackage(singlePackage);
            }

            // Removes the game-logic pause only if the timeout added it, so pause add and remove
            // stay paired.
            if (_isPausedDueToTimeOut)
            {
                _gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.GameLogic);
            }

            // Listeners come off only here, so both handlers stay live while any dialog is up.
            _gameplaySignals.objectiveStateChangedSignal.RemoveListener(HandleObjectiveStateChanged);
            _updateEngine.UnscaledUpdateSignal.RemoveListener(HandleUnscaledUpdate);
        }

        private void HandleObjectiveStateChanged()
        {
            // Objective changes that leave it incomplete do not touch the dialog.
            if (!_objectivesModel.IsComplete)
            {
                return;
            }

            ShouldRestartDueToObjectiveComplete = true;
            HideExtraShotsPanel();
        }

        private void HideExtraShotsPanel()
        {
            _shouldDismissOnAppearance = true;

            // Dismisses directly only once a root has been received; before that the flag set
            // above does the job.
            if (_extraShotsDialog)
            {
                _extraShotsDialog.Dismiss(DefaultModalUserAction.Cancel);
                _shouldDismissOnAppearance = false;
            }
        }
        
        private void HandleUnscaledUpdate(float dt)
        {
            _timeOutCountdown += dt;
            // With 0.016 second frames the total first passes 20 after about 1,251 frames; later
            // frames return early because the flag is already set, so the pause is added once.
            if (_timeOutCountdown <= TIME_OUT || _isPausedDueToTimeOut)
            {
                return;
            }

            _isPausedDueToTimeOut = true;
            _gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);
        }
    }
}
