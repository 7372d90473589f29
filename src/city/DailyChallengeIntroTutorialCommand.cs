/*
 * Introduces the daily challenge when the dailyChallenge flag is on and the quests flag is off;
 * otherwise Run ends without any step. It refreshes the daily challenge model and the city map,
 * shows a raccoon speech, then highlights the daily challenge entry point. That entry point is the
 * button in the Extras tab when the map UI is in use, or the panel in the resource bar otherwise.
 * Afterwards it records tracking, completes the tutorial and shows daily challenge progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
    public class DailyChallengeIntroTutorialCommand : BaseTutorialCommand {
        [Inject] protected ICityEngine _cityEngine;
        [Inject] protected CityModel _cityModel;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected AuxEnginesHolder _auxScenesHolder;
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected MapUIModel _mapUIModel;
        [Inject] protected IBlockInputEngine _blockInputEngine;

        public override List<string> FeatureUnlocks {
            get { return new List<string> {UnlockableFeatures.DAILY_CHALLENGE}; }
        }

        protected override IEnumerator Run() {
            if(_featureFlags.dailyChallenge && !_featureFlags.quests) {
                _commandFactory.Get<RefreshDailyChallengeModelCommand>().Execute();
                _commandFactory.Get<UpdateCityMapCommand>().Execute();

                yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(
                    CharacterType.Raccoon,
                    L.Format(LocaKeys.TUTORIAL_speech_daily_challenge_intro_concept),
                    default(TutorialCharacter.Data));

                // With the map UI, the daily challenge button lives in the Extras tab, so that tab
                // must be open before its content can be fetched and highlighted.
                if(_mapUIModel.IsUsingMapUI) {
                    var mapUIRoot = SceneRoot.GetInstance<MapUIRoot>();
                    // Unity's bool conversion treats a missing or destroyed root as false. In that
                    // case no highlight is shown, but the tracking and completion steps below
                    // still run.
                    if(mapUIRoot) {
                        // Input is locked while the tab opens, and the same token unlocks it once
                        // OpenTab has finished.
                        var token = _blockInputEngine.LockInput("Daíly Challenge Tutorial waiting for Extras Map UI Tab.");
                        yield return mapUIRoot.OpenTab(MapUIRoot.Tab.Extras);
                        _blockInputEngine.UnlockInput(token);
                        var tabContent = mapUIRoot.GetContent<ExtrasMapUITabContent>();
                        // If the Extras content is not found, the highlight step is skipped and
                        // the flow continues to tracking and completion.
                        if(tabContent) {
                            var highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(tabContent.dailyChallengeButton.transform as RectTransform,
                                mapUIRoot.uiCamera);
                            var highlightPanelData = new HighlightAreaRoot.Data()
                                .SetupHighlightArea(highlightAreaProvider, 1f, HighlightShape.RoundRect)
                                .SetupCharacter(CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_daily_challenge_intro_click_here, CharacterSpeechPanelLocation.Top);
                            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightPanelData);
                        }
                    }

                } else {
                    // Without the map UI, the entry point is the daily challenge panel in the
                    // resource bar, highlighted through the resource bar's camera.
                    var resourceBarEngine = _auxScenesHolder.resourceBarEngine;
                    var resourceBarCamera = resourceBarEngine.GetCamera();
                    var highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(resourceBarEngine.GetDailyChallengePanel().transform as RectTransform, resourceBarCamera);
                    // The panel is refreshed after the highlight provider is created and before
                    // the highlight step runs.
                    resourceBarEngine.RefreshDailyChallengePanel();
                    var highlightPanelData = new HighlightAreaRoot.Data()
                        .SetupHighlightArea(highlightAreaProvider, 1.4f, HighlightShape.RoundRect)
                        .SetupCharacter(CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_daily_challenge_intro_click_here, CharacterSpeechPanelLocation.Middle);
                    yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightPanelData);
                }

                // These last three steps run on both branches, including when the Extras tab
                // highlight was skipped.
                _commandFactory.Get<TrackDailyChallengeCommand>().Execute();
                _commandFactory.Get<CompleteTutorialCommand>().Execute(Tutorials.DAILY_CHALLENGE_INTRO);
                yield return _commandFactory.Get<ShowDailyChallengeProgressCommand>().ExecuteAsync();
            }
        }
    }
}
