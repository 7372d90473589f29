/*
 * Introduces companions on level node 1-1-11 and leads the player into that level. It shows three
 * alternating sea lion and raccoon speeches, then a highlight on the level node, then a highlight
 * on the play button of the start-level dialog, recording a funnel step after each. It ends by
 * building gameplay parameters for tier 1 of the node and dispatching the load gameplay signal
 * itself.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
    public class CompanionIntroductionTutorialCommand : BaseTutorialCommand {
        [Inject] protected ICityEngine _cityEngine;
        [Inject] protected ApplicationSignals _applicationSignals;

        protected override IEnumerator Run() {
            var focusedNodePath = new NodePath(1, 1, 11);
            _cityEngine.SetPinchZoomEnabled(false);
            yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(focusedNodePath, 0.7f);

            yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(CharacterType.SeaLion, L.Format(LocaKeys.TUTORIAL_speech_companion_intro_1));
            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.companion_intro_info);

            yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(CharacterType.Raccoon, L.Format(LocaKeys.TUTORIAL_speech_companion_intro_2), default(TutorialCharacter.Data));
            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.companion_intro_continue_1);

            yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(CharacterType.SeaLion, L.Format(LocaKeys.TUTORIAL_speech_companion_intro_3));
            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.companion_intro_continue_2);

            IHighlightAreaProvider highlightAreaProvider = new NodeHighlightAreaProvider(_cityEngine, focusedNodePath, BuildingType.None);
            var highlightData = new HighlightAreaRoot.Data()
                .SetupHighlightArea(highlightAreaProvider, HighlightConstants.LEVEL_NODE_SCALE, HighlightShape.Circle)
                .SetupCharacter(CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_pockets_intro_tap_incentive, CharacterSpeechPanelLocation.Top)
                .SetupHandInCenter();
            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);
            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.level11_tapped);

            // Started without being awaited. The tutorial goes straight on to wait for the
            // start-level dialog scene to appear, and the highlight below needs that scene's play
            // button.
            _commandFactory.Get<HandleLevelSelectedCommand>().ExecuteAsync(focusedNodePath);
            var waitForStartDialogLoading = _commandFactory.Get<WaitForAnimatedSceneToAppearCommand<CityStartLevelImprovedDialogRoot>>();
            yield return waitForStartDialogLoading.ExecuteAsync();
            var startLevelDialogRoot = waitForStartDialogLoading.LoadedSceneRoot;
            var startLevelDialogCamera = startLevelDialogRoot.canvas.worldCamera;
            // The play button belongs to the loaded dialog, so the dialog canvas's world camera is
            // passed to map that button's rect onto the screen for the highlight.
            highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(startLevelDialogRoot.playButton.transform as RectTransform, startLevelDialogCamera);
            highlightData = new HighlightAreaRoot.Data()
                .SetupHighlightArea(highlightAreaProvider, 1.6f, HighlightShape.Circle)
                .SetupHandInCenter();
            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);
            _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.BIG_BUTTON_CLICK, true);
            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.level11_tapped_play);

            // Tier 1 of the focused node is the level entered. Its parameters are created here and
            // handed to the load gameplay signal.
            var firstTierPath = new TierPath(focusedNodePath, 1);
            var gameplayStartParameters = _commandFactory.Get<CreateGameplayParametersCommand>().Execute(firstTierPath);
            _applicationSignals.loadGameplaySignal.Dispatch(gameplayStartParameters);
        }
    }
}
