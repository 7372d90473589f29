/*
 * Walks the player through building the restaurant on node 1-1-9 and then opens level 10. It
 * focuses the camera on the building, highlights it with a beaver prompt, runs the restaurant
 * selection and records funnel steps along the way. Pinch zoom is off from the first focus until
 * the selection finishes.
 */
using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
    public class BuildRestaurantTutorialCommand : BaseTutorialCommand {
        [Inject] protected ICityEngine _cityEngine;
        [Inject] protected CityModel _cityModel;

        protected override IEnumerator Run() {
            var focusedNodePath = new NodePath(1, 1, 9);
            _cityEngine.SetPinchZoomEnabled(false);
            yield return _commandFactory.Get<FocusOnBuildingNodeCommand>().ExecuteAsync(focusedNodePath, 0.7f);

            var highlightAreaProvider = new NodeHighlightAreaProvider(_cityEngine, focusedNodePath, BuildingType.Restaurant);
            var highlightData = new HighlightAreaRoot.Data()
                .SetupHighlightArea(highlightAreaProvider, HighlightConstants.BUILDING_SCALE, HighlightShape.RoundRect)
                .SetupCharacter(CharacterType.Beaver, LocaKeys.TUTORIAL_popup_beaver_building, CharacterSpeechPanelLocation.Bottom)
                .SetupHandInCenter();
            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);
            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.restaurant_builder_info_tapped);

            yield return _commandFactory.Get<SelectRestaurantCommand>().ExecuteAsync(focusedNodePath);
            // The build funnel step is tracked only when the building counts as built after the
            // selection, so a selection that leaves it unbuilt records no build step.
            if (_cityModel.IsBuildingBuilt(focusedNodePath)) {
                _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.restaurant_build);
            }
            _cityEngine.SetPinchZoomEnabled(true);

            // Level 10 is opened only after zoom is restored. Awaiting the routine keeps this
            // tutorial running until the level node is focused and its selection has been handled.
            yield return _coroutineRunner.StartRoutine(OpenLevel10());
        }

        private IEnumerator OpenLevel10() {
            var level10Path = new NodePath(1, 1, 10);
            yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(level10Path, 1f);
            yield return _commandFactory.Get<HandleLevelSelectedCommand>().ExecuteAsync(level10Path);
        }
    }
}
