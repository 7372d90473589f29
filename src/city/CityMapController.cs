/*
 * Turns city-map input raised by the city engine, and screen-size changes, into game commands.
 * OnPostConstruct attaches the listeners and OnDeconstruct removes the same handlers from the same
 * signals, so a signal added to or dropped from one list must also be changed in the other. Most
 * handlers pass their arguments straight to a command from the command factory. The tooltip unlock
 * handler first looks up a node path in the city model.
 */
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay;
using fenlevio.gameplay.config;
using static fenlevio.city.CityModel;

namespace fenlevio.city {
    public class CityMapController : BaseCommandController {
        [Inject] protected ICityEngine _cityEngine;
        [Inject] protected IScreenService _screenService;
        [Inject] protected CityModel _cityModel;
        [Inject] protected FeatureFlags _featureFlags;

        protected override void OnPostConstruct() {
            _cityEngine.LevelSelectedSignal.AddListener(HandleLevelSelected);
            _cityEngine.TeasingNodeSelectedSignal.AddListener(HandleTeasingNodeSelected);
            _cityEngine.TeasingNodeTooltipUnlockButtonSignal.AddListener(HandleTeasingNodeTooltipUnlockButtonPressed);
            _cityEngine.CoffeeRushInfoButtonSignal.AddListener(HandleCoffeeRushInfoButtonPressed);
            _cityEngine.BuildingSelectedSignal.AddListener(HandleBuildingSelected);
            _screenService.ScreenSizeChangedSignal.AddListener(HandleScreenSizeChangedSignal);
        }

        /// <summary>
        /// Removes exactly the handlers added in OnPostConstruct, each from the signal it was
        /// attached to.
        /// </summary>
        protected override void OnDeconstruct() {
            _cityEngine.LevelSelectedSignal.RemoveListener(HandleLevelSelected);
            _cityEngine.TeasingNodeSelectedSignal.RemoveListener(HandleTeasingNodeSelected);
            _cityEngine.TeasingNodeTooltipUnlockButtonSignal.RemoveListener(HandleTeasingNodeTooltipUnlockButtonPressed);
            _cityEngine.CoffeeRushInfoButtonSignal.RemoveListener(HandleCoffeeRushInfoButtonPressed);
            _cityEngine.BuildingSelectedSignal.RemoveListener(HandleBuildingSelected);
            _screenService.ScreenSizeChangedSignal.RemoveListener(HandleScreenSizeChangedSignal);
        }

        /// <summary>
        /// Pinch zoom is recalculated from the aspect ratio, which is read as a static value on
        /// ScreenService and not from the injected _screenService instance.
        /// </summary>
        private void HandleScreenSizeChangedSignal() {
            _cityEngine.UpdatePinchZoom(ScreenService.aspectRatio);
        }

        private void HandleLevelSelected(NodePath nodePath) {
            _commandFactory.Get<HandleLevelSelectedCommand>().ExecuteAsync(nodePath);
        }

        private void HandleTeasingNodeSelected() {
            _commandFactory.Get<ShowTimeLockedLevelsEndOfContentDialogCommand>().ExecuteAsync();
        }

        /// <summary>
        /// The path returned by FindLastBuiltBlocker feeds both the tracking call and the reveal,
        /// so both refer to the same hood. Tracking runs synchronously before the reveal coroutine
        /// starts.
        /// </summary>
        private void HandleTeasingNodeTooltipUnlockButtonPressed() {
            NodePath nodePath = _cityModel.FindLastBuiltBlocker();
            _commandFactory.Get<TrackUserRevealedHoodCommand>().Execute(nodePath, "city_map_tooltip");
            _commandFactory.Get<RevealHoodCommand>().ExecuteAsync(nodePath);
        }

        private void HandleCoffeeRushInfoButtonPressed() {
            // When the coffeeRush flag is off, the press is ignored and no dialog is opened.
            if (!_featureFlags.coffeeRush) {
                return;
            }
            _commandFactory.Get<ShowCoffeeRushInfoDialogCommand>().ExecuteAsync();
        }

        private void HandleBuildingSelected(NodePath nodePath, BuildingSelectionType selectionType) {
            _commandFactory.Get<HandleBuildingSelectedCommand>().ExecuteAsync(nodePath, selectionType);
        }
    }
}
