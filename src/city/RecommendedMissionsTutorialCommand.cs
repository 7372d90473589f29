/*
 * Runs the recommended missions tutorial. The trigger check builds recommended missions in dry-run
 * mode and fires when a suitable one exists. With the map UI, Run enables and highlights the
 * missions tab, opens it, waits for its show animation, then highlights and clicks a mission
 * panel. With the city UI, it highlights the missions button and opens the missions dialog without
 * ad-wheel missions. Input is blocked during scripted waits.
 */
using System.Collections;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class RecommendedMissionsTutorialCommand : BaseOnDemandTutorialCommand<CityStartupOnDemandTutorialData>
    {
        [Inject] protected CitySignals _citySignals = null;
        [Inject] protected FeatureFlags _featureFlags = null;
        [Inject] protected IBlockInputEngine _blockInputEngine = null;
        [Inject] protected MissionsModel _missionsModel = null;
        [Inject] protected MapUIModel _mapUIModel = null;

        public RecommendedMissionsTutorialCommand() : base() { }

        /// <summary>
        /// Builds a new one-entry list on each get.
        /// </summary>
        public override List<string> FeatureUnlocks {
            get {
                List<string> ret = new List<string> ();
                ret.Add (UnlockableFeatures.RECOMMENDED_MISSIONS);
                return ret;
            }
        }

        /// <summary>
        /// True if any mission is a factory build, restaurant build or trade, or is ready and not
        /// an ad-wheel spin; an empty list gives false. Example: a ready SpinAdWheel alone gives
        /// false, while a Trade that isn't ready gives true.
        /// </summary>
        public override bool EvaluateTriggerConditionsAndPreconfigure(CityStartupOnDemandTutorialData data) {
            bool hasMissions = false;

            PlayerProgressionState state = _commandFactory.Get<GetCurrentCityProgressionStateCommand>().Execute();
            List<Mission> missions = _commandFactory.Get<CreateRecommendedMissionsCommand>().Execute(state, isDryRun: true);
            foreach (Mission mission in missions) {
                if (mission.type == Mission.Type.BuildFactory || 
                    mission.type == Mission.Type.BuildRestaurant || 
                    mission.type == Mission.Type.Trade ||
                    (ReadyMissionsHelper.IsReady(mission) && mission.type != Mission.Type.SpinAdWheel)) {
                    hasMissions = true;

                    break;
                }
            }

            return hasMissions;
        }

        protected override IEnumerator Run() {
            // Missions are updated before either UI branch reads them.
            _commandFactory.Get<UpdateMissionsCommand>().Execute();

            if (_mapUIModel.IsUsingMapUI) {
                MapUIRoot mapUIRoot = SceneRoot.GetInstance<MapUIRoot>();
                // Unity's boolean conversion skips the whole branch when the map UI root is
                // missing or destroyed.
                if (mapUIRoot) {
                    mapUIRoot.EnableMissionsTab ();

                    // Stays -1 if no tab button is the missions tab, and then nothing is
                    // highlighted.
                    int missionTabIndex = -1;
                    for (int i=0; i< mapUIRoot.tabButtons.Length; i++) {
                        MapUITabButton tabButton = mapUIRoot.tabButtons [i];
                        if (tabButton.tab == MapUIRoot.Tab.Missions) {
                            missionTabIndex = i;
                            break;
                        }
                    }

                    if (missionTabIndex >= 0) {
                        MapUITabButton missionTab = mapUIRoot.tabButtons [missionTabIndex];
                        UnityEngine.RectTransform tabRectTransform = missionTab.transform as UnityEngine.RectTransform;
                        ScreenRectCameraHighlightAreaProvider highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(tabRectTransform, mapUIRoot.uiCamera);
                        HighlightAreaRoot.Data highlightData = new HighlightAreaRoot.Data()
                            .SetupHighlightArea (highlightAreaProvider, 1.3f, HighlightShape.RoundRect)
                            .SetupCharacter (CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_mission_button, CharacterSpeechPanelLocation.Top)
                            .SetupHand (new UnityEngine.Vector2(0.5f, 0.3f), -40f);

                        // The flow pauses until this highlight completes; the tab is then opened
                        // in code.
                        yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

                        // Select mission tab. 
                        BlockInputToken blockToken = _blockInputEngine.LockInput ("Open missions tab for tutorial");
                        // The tab switch is yielded with input blocked, so the player can't tap
                        // during it.
                        yield return mapUIRoot.OpenTab (MapUIRoot.Tab.Missions, null);
                        _blockInputEngine.UnlockInput (blockToken);

                        MissionMapUITabContent missionsTab = mapUIRoot.GetContent<MissionMapUITabContent>();
                        if (missionsTab) {
                            blockToken = _blockInputEngine.LockInput ("Wait for showing mission tab content.");

                            // Polls each frame until the tab's show animation ends, so the mission
                            // panel highlight is placed after it.
                            while (missionsTab.IsShowAnimationPlaying()) {
                                yield return null;
                            }

                            _blockInputEngine.UnlockInput (blockToken);

                            // Highlight mission
                            MissionPanelBehaviour missionPanel = missionsTab.GetMissionPanelForTutorial();
                            UnityEngine.RectTransform missionPanelRectTransform = missionPanel.transform as UnityEngine.RectTransform;
                            highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(missionPanelRectTransform, mapUIRoot.uiCamera);
                            // This highlight has a hand but no character speech.
                            highlightData = new HighlightAreaRoot.Data()
                            .SetupHighlightArea (highlightAreaProvider, 1.3f, HighlightShape.RoundRect)
                            .SetupHand (new UnityEngine.Vector2(0.5f, 0.4f), 0f);

                            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

                            // Simulate a missionpanel button click
                            missionPanel.button.onClick.Invoke ();
                        }
                    }
                }
            }
            else {
                // City UI path: the signal sets up the missions button, input is blocked for one
                // frame, and only then is the button's rect read.
                _citySignals.toUI.initMissionsButtonSignal.Dispatch ();

                BlockInputToken blockTocken = _blockInputEngine.LockInput ("RecommendedMissionsTutorialCommand 1 frame waiting");
                yield return null;
                _blockInputEngine.UnlockInput (blockTocken);

                // highlight MissionButton
                CityUIRoot cityUIRoot = SceneRoot.GetInstance<CityUIRoot>();
                UnityEngine.RectTransform missionsButtonRectTransform = cityUIRoot.missionsButton.transform as UnityEngine.RectTransform;
                ScreenRectCameraHighlightAreaProvider highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(missionsButtonRectTransform, cityUIRoot.uiCamera);
                HighlightAreaRoot.Data highlightData = new HighlightAreaRoot.Data()
                    .SetupHighlightArea (highlightAreaProvider, 1.3f, HighlightShape.Circle)
                    .SetupCharacter (CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_mission_button, CharacterSpeechPanelLocation.Top)
                    .SetupHandInCenter (-24f);

                // The tutorial plays the click sound itself because the dialog is opened directly,
                // not through the button.
                yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

                // Simulate a missions button click
                _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.SMALL_BUTTON_CLICK);

                // Copying the model's list means removing SpinAdWheel missions leaves the model
                // untouched; the dialog gets the filtered copy.
                List<Mission> recommendedMissionsWithoutAdWheel = new List<Mission>(_missionsModel.recommendedMissions);
                recommendedMissionsWithoutAdWheel.RemoveAll(delegate(Mission m) {
                    return m.type == Mission.Type.SpinAdWheel;
                });
                yield return _commandFactory.Get<ShowMissionsDialogCommand> ().ExecuteAsync (recommendedMissionsWithoutAdWheel, false, true);
            }
        }
    }
}
