/*
 * Runs an on-demand tutorial when a monument can't be afforded. The trigger check compares the
 * build price with the city's resources and stores the missing resource types and node path. Run
 * uses them to open the build dialog, highlight the resource list and show-me button, and dismiss
 * the dialog. It then opens a recommended level and highlights the start dialog's reward panel.
 * Pinch zoom stays off for the whole flow, and Run relies on the fields set by a trigger check
 * that returned true.
 */
using System.Collections;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class MonumentNotEnoughResourcesTutorialCommand : BaseOnDemandTutorialCommand<MonumentNotEnoughResourcesTutorialCommand.Data>
    {
        public class Data
        {
            public NodePath nodePath;
        }

        [Inject] protected CityModel _cityModel = null;
        [Inject] protected ICityEngine _cityEngine = null;

        /// <summary>
        /// Set only when the trigger check finds missing resources; Run reads both.
        /// </summary>
        NodePath _nodePath;
        IEnumerable<Resource.Type> _missingResourceTypes = null;

        public MonumentNotEnoughResourcesTutorialCommand() : base() {}

        /// <summary>
        /// Returns false for an invalid node path or when resources cover the price. Example: a
        /// price of 10 wood and 5 stone against 10 wood and 2 stone is not contained, so the
        /// missing types from GetMissingResources and the node path are stored and true is
        /// returned.
        /// </summary>
        public override bool EvaluateTriggerConditionsAndPreconfigure(Data data) {
            if (data.nodePath.IsValid()) {
                MonumentNodeConfig buildingNodeConfig = _cityModel.GetCityConfig ().GetMonumentNodeConfig (data.nodePath);
                ResourceCollection buildingNodePrice = buildingNodeConfig.GetBuildPrice ();
                IResourceCollectionReadonly resourceCollection = _cityModel.GetResources ();

                bool notEnoughResources  = !resourceCollection.ContainsResourceCollection (buildingNodePrice);

                if (notEnoughResources) {
                    _missingResourceTypes = resourceCollection.GetMissingResources (buildingNodePrice).GetTypeList ();
                    _nodePath = data.nodePath;
                }

                return notEnoughResources;
            }

            return false;
        }        

        protected override IEnumerator Run() {
            _cityEngine.SetPinchZoomEnabled (false);

            // Open Build Dialog
            _commandFactory.Get<ShowModalDialogCommand<BuildMonumentDialogRoot, BaseBuildDialogRoot.BuildResult>>().ExecuteAsync(delegate(BuildMonumentDialogRoot root) {
                root.Configure (_nodePath);
            });

            WaitForAnimatedSceneToAppearCommand<BuildMonumentDialogRoot> waitForBuildDialogCommand = _commandFactory.Get<WaitForAnimatedSceneToAppearCommand<BuildMonumentDialogRoot>>();
            yield return waitForBuildDialogCommand.ExecuteAsync();

            BuildMonumentDialogRoot buildMonumentDialogRoot = waitForBuildDialogCommand.LoadedSceneRoot;
            UnityEngine.Camera buildMonumentDialogRootCamera = buildMonumentDialogRoot.canvas.worldCamera;

            // Highlight resources
            ScreenRectCameraHighlightAreaProvider highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(buildMonumentDialogRoot.buildPanelResourceList.transform as UnityEngine.RectTransform, buildMonumentDialogRootCamera);
            // The first highlight frames the resource list at scale 1 with speech at the top; the
            // flow continues once the highlight command completes.
            HighlightAreaRoot.Data highlightData = new HighlightAreaRoot.Data()
                .SetupHighlightArea (highlightAreaProvider, 1f, HighlightShape.RoundRect)
                .SetupCharacter (CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_monument_not_enough_resources, CharacterSpeechPanelLocation.Top);

            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

            // Highlight Show me button
            highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(buildMonumentDialogRoot.GetActiveShowMeButtonRectTransform(), buildMonumentDialogRootCamera);
            highlightData = new HighlightAreaRoot.Data()
                .SetupHighlightArea (highlightAreaProvider, 1.15f, HighlightShape.RoundRect)
                .SetupCharacter (CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_monument_press_show_me, CharacterSpeechPanelLocation.Middle)
                .SetupHandInCenter ();

            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

            // Simulate a showme button click
            _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.BIG_BUTTON_CLICK);

            // The show-me button itself is not clicked: the sound plays, the dialog is dismissed
            // with an empty result, and the recommended level is opened directly.
            buildMonumentDialogRoot.Dismiss (BaseBuildDialogRoot.BuildResult.None ());

            // Openrecommended level    
            _commandFactory.Get<OpenRecommendedLevelForMissingResourcesCommand>().ExecuteAsync(_missingResourceTypes, new ShowMeButtonFlowTrackingData(_cityModel.GetBuildingType(_nodePath).ToString(), _cityModel.GetBuildingTrackingIdentifier(_nodePath)));

            // Wait for start level dialog
            WaitForAnimatedSceneToAppearCommand<CityStartLevelImprovedDialogRoot> waitForStartDialogLoading = _commandFactory.Get<WaitForAnimatedSceneToAppearCommand<CityStartLevelImprovedDialogRoot>>();
            // Waits for the start level dialog opened through the previous command.
            yield return waitForStartDialogLoading.ExecuteAsync();

            CityStartLevelImprovedDialogRoot startLevelDialogRoot = waitForStartDialogLoading.LoadedSceneRoot;
            UnityEngine.Camera startLevelDialogCamera = startLevelDialogRoot.canvas.worldCamera;

            // Highlight Rewards
            highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(startLevelDialogRoot.resourceRewardsPanel.transform as UnityEngine.RectTransform, startLevelDialogCamera);
            highlightData = new HighlightAreaRoot.Data()
                .SetupHighlightArea (highlightAreaProvider, 1.6f, HighlightShape.RoundRect)
                .SetupCharacter (CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_monument_highlight_resources, CharacterSpeechPanelLocation.Middle);

            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

            // Re-enabled only after the reward highlight completes.
            _cityEngine.SetPinchZoomEnabled (true);
        }
    }
}
