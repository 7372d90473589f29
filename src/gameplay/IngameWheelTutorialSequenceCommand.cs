/*
 * Runs the in-game wheel tutorial while gameplay is paused. It opens the extra-shots dialog
 * without waiting for it and highlights the dialog's wheel button with the character's
 * explanation. It then opens the wheel, highlights the spin button and starts the spin from code.
 * Finally it marks the tutorial complete, waits for the extra-shots dialog to close, applies the
 * won package and lifts the pause.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay {

    public class IngameWheelTutorialSequenceCommand : BaseExtraShotsSequenceCommand {

        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        [Inject]
        protected ITrackingService _trackingService;

        [Inject]
        protected LevelModel _levelModel;

        protected override IEnumerator Run() {
            // This pause is matched by the RemovePauseStateCommand call at the end, which runs
            // only once the dialog has closed.
            _gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);

            GameplayExtraShotsDialogRoot.ExtraShotsPanelConfig extraShotsPanelConfig = new GameplayExtraShotsDialogRoot.ExtraShotsPanelConfig { packages = _commandFactory.Get<PrepareExtraShotsPanelConfigCommand>().Execute() };
            var extraShotsDialogCommand = _commandFactory.Get<ShowModalDialogCommand<GameplayExtraShotsDialogRoot, GameplayExtraShotsDialogRoot.Result>>();
            Coroutine extraShotsDialogRoutine = extraShotsDialogCommand.ExecuteAsync(
                root => {
                    root.Configure(extraShotsPanelConfig, _levelModel.gameplayParameters, true);
                    root.TrackHardCurrencyFunnel();
                }
            );

            var waitForExtraShotsToAppear = _commandFactory.Get<WaitForAnimatedSceneToAppearCommand<GameplayExtraShotsDialogRoot>>();
            // The button's rect is available only after the dialog scene has loaded and appeared,
            // so the highlight has to wait for it.
            yield return waitForExtraShotsToAppear.ExecuteAsync();
            GameplayExtraShotsDialogRoot extraShotsDialog = waitForExtraShotsToAppear.LoadedSceneRoot;

            ScreenRectCameraHighlightAreaProvider highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(
                extraShotsDialog.ingameWheelButtonTutorialButton as RectTransform,
                extraShotsDialog.uiCamera
            );

            var highlightData = new HighlightAreaRoot.Data()
                .SetupCharacter(CharacterType.Raccoon, LocaKeys.TUTORIAL_ingame_wheel_panel_button, CharacterSpeechPanelLocation.Middle)
                .SetupHighlightArea(highlightAreaProvider, 1.3f, HighlightShape.RoundRect);

            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

            // The wheel is opened without waiting on its return value; the wait on the next lines
            // covers the wheel scene appearing.
            extraShotsDialog.ShowIngameWheelRoutine(true);

            var waitForIngameWheelToAppear = _commandFactory.Get<WaitForAnimatedSceneToAppearCommand<IngameWheelDialogRoot>>();
            yield return waitForIngameWheelToAppear.ExecuteAsync();
            IngameWheelDialogRoot ingameWheelDialogRoot = waitForIngameWheelToAppear.LoadedSceneRoot;

            highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(
                ingameWheelDialogRoot.spinButtonTutorial as RectTransform,
                ingameWheelDialogRoot.uiCamera
            );

            var highlightArrowData = new HighlightAreaRoot.Data()
                .SetupCharacter(CharacterType.Raccoon, LocaKeys.TUTORIAL_ingame_wheel_spin_button, CharacterSpeechPanelLocation.Top)
                .SetupHighlightArea(highlightAreaProvider, 1.7f, HighlightShape.Circle);

            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightArrowData);
            // The spin starts right after the highlight command finishes, so the player's tap on
            // the highlight drives the spin.
            ingameWheelDialogRoot.Spin();
            // The tutorial is marked complete before the dialog result is known.
            _commandFactory.Get<CompleteTutorialCommand>().Execute(Tutorials.INGAME_WHEEL);

            yield return extraShotsDialogRoutine;

            // Any result other than WonPackage only logs a warning, and the package from that
            // result is still applied below.
            if(extraShotsDialogCommand.UserAction.type != GameplayExtraShotsDialogRoot.Result.Type.WonPackage) {
                SBDebug.LogWarning("Invalid result of the extra shots dialog", extraShotsDialogCommand.UserAction.type.ToString());
            }

            var wonPackage = extraShotsDialogCommand.UserAction.package;
            SetExtraShotsPackage(wonPackage);

            _gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.GameLogic);
        }
        private void Track(int coins) {
            _trackingService.TrackEvent("tutorial", new System.Collections.Generic.Dictionary<string, object>()
              { 
              { "param", coins}, 
              { "st1", "tutorial in game wheel" }
            });
        }
    }
}
