/*
 * Introduces construction sites and tiers. It highlights the monument building on node 1-1-9 with
 * beaver lines, then moves to level node 1-1-6, opens its start-level dialog and highlights the
 * level rewards panel with the raccoon. Before that move it may play the central play button
 * tutorial, depending on map UI state, feature flags, unlock progress and config. After the
 * rewards panel step it unlocks the construction site and tier features, marks the tutorial
 * complete, and waits for the level selection to finish before turning pinch zoom back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
    public class ConstructionSitesAndMultipleTiersTutorialCommand : BaseTutorialCommand {
        [Inject] protected ICityEngine _cityEngine;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected ConfigService _configService;
        [Inject] protected MapUIModel _mapUIModel;

        public override List<string> FeatureUnlocks {
            get { return new List<string> {UnlockableFeatures.CONSTRUCTION_SITES, UnlockableFeatures.TIERS}; }
        }

        protected override IEnumerator Run() {
            _commandFactory.Get<UpdateCityMapCommand>().Execute();
            _cityEngine.SetPinchZoomEnabled(false);
            var focusedNodePath = new NodePath(1, 1, 9);
            yield return _commandFactory.Get<FocusOnBuildingNodeCommand>().ExecuteAsync(focusedNodePath, 0.7f);

            IHighlightAreaProvider highlightAreaProvider = new NodeHighlightAreaProvider(_cityEngine, focusedNodePath, BuildingType.Monument);
            var highlightData = new HighlightAreaRoot.Data()
                .SetupHighlightArea(highlightAreaProvider, HighlightConstants.BUILDING_SCALE, HighlightShape.RoundRect)
                .SetupCharacter(CharacterType.Beaver, LocaKeys.TUTORIAL_popup_beaver_intro, CharacterSpeechPanelLocation.Bottom);
            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);
            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.restaurant_info_tapped);

            yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(CharacterType.Beaver, L.Format(LocaKeys.TUTORIAL_speech_beaver_intro), default(TutorialCharacter.Data));
            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.restaurant_info_continue);

            // From here on the path points at level node 1-1-6, which is used by the focus, the
            // highlight and the level selection below.
            focusedNodePath = new NodePath(1, 1, 6);
            var configService = _configService.GetConfig<GeneralConfig>();
            var centralPlayButtonUnlockLevel = configService.centralPlayButtonAfterLevel;
            // True when the central play button is configured to unlock at level 9 or earlier: a
            // value of 8 gives true, and 12 gives false.
            var isAfterCentralPlayButtonUnlockLevel = centralPlayButtonUnlockLevel <= 9;
            // The play button tutorial is chosen only if the map UI is not in use, the
            // centralPlayButton flag is on, the feature is still locked for this user, and the
            // unlock level check above passed.
            var playButtonTutorialToShow = !_mapUIModel.IsUsingMapUI && _featureFlags.centralPlayButton
                                        && !_userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.CENTRAL_PLAY_BUTTON)
                                        && isAfterCentralPlayButtonUnlockLevel;

            // This branch plays the play button tutorial in place of the node highlight. It
            // unlocks the feature and completes the CENTRAL_PLAY_BUTTON tutorial, the same id that
            // one on-demand entry uses, and only then focuses on node 1-1-6.
            if(playButtonTutorialToShow) {
                _commandFactory.Get<TrackCentralPlayButtonUnlockTutorialCommand>().Execute(TrackCentralPlayButtonUnlockTutorialCommand.TutorialType.UnlockButtonWithTiers);
                var cityUIRoot = SceneRoot.GetInstance<CityUIRoot>();
                yield return cityUIRoot.PlayCentralPlayButtonTutorial(LocaKeys.TUTORIAL_speech_play_button_play_early);
                _userDataModel.ModifyProgress(new UnlockFeatureTransaction(UnlockableFeatures.CENTRAL_PLAY_BUTTON));
                _commandFactory.Get<CompleteTutorialCommand>().Execute(Tutorials.CENTRAL_PLAY_BUTTON);
                yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(focusedNodePath, 0.7f);

            } else {
                yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(focusedNodePath, 0.7f);

                highlightAreaProvider = new NodeHighlightAreaProvider(_cityEngine, focusedNodePath, BuildingType.None);
                highlightData = new HighlightAreaRoot.Data()
                    .SetupHighlightArea(highlightAreaProvider, HighlightConstants.LEVEL_NODE_SCALE, HighlightShape.Circle)
                    .SetupHandInCenter();
                yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);
            }

            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.level6_2_tapped);

            // The routine is kept rather than awaited, so the dialog speech and the rewards
            // highlight below run while the level selection is still in progress. It is awaited at
            // the end.
            var levelSelectedCommandRoutine = _commandFactory.Get<HandleLevelSelectedCommand>().ExecuteAsync(focusedNodePath);
            var waitForStartDialogLoading = _commandFactory.Get<WaitForAnimatedSceneToAppearCommand<CityStartLevelImprovedDialogRoot>>();
            yield return waitForStartDialogLoading.ExecuteAsync();
            var startLevelDialogRoot = waitForStartDialogLoading.LoadedSceneRoot;
            yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(CharacterType.Raccoon, L.Format(LocaKeys.TUTORIAL_speech_rico_stages), default(TutorialCharacter.Data));

            var startLevelDialogCamera = startLevelDialogRoot.canvas.worldCamera;
            highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(startLevelDialogRoot.levelRewardsPanel.transform as RectTransform, startLevelDialogCamera);
            highlightData = new HighlightAreaRoot.Data()
                .SetupHighlightArea(highlightAreaProvider, 1.1f, HighlightShape.RoundRect)
                .SetupCharacter(CharacterType.Raccoon, LocaKeys.TUTORIAL_popup_rico_stages, CharacterSpeechPanelLocation.Bottom);
            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);
            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.level6_2_stage_info);

            // Features are unlocked and the tutorial is completed only after the rewards panel
            // step, and before waiting on the level selection routine.
            _userDataModel.ModifyProgress(new UnlockFeatureTransaction(UnlockableFeatures.CONSTRUCTION_SITES));
            _userDataModel.ModifyProgress(new UnlockFeatureTransaction(UnlockableFeatures.TIERS));
            _commandFactory.Get<CompleteTutorialCommand>().Execute(Tutorials.CONSTRUCTION_SITES_AND_TIERS);

            yield return levelSelectedCommandRoutine;

            // Pinch zoom has been off since the start of Run and is restored only after the
            // selection routine has finished.
            _cityEngine.SetPinchZoomEnabled(true);

        }
    }
}
