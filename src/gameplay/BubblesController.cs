/*
 * Relays engine signals into gameplay commands. Grid nodes entering or leaving the screen go to
 * their matching commands. When the state model's active shot bubble goes from present to absent,
 * the shot-finished command fires. When level scrolling stops, the state is marked dirty inside a
 * begin/end state-change pair. Each listener added in OnPostConstruct has a matching removal in
 * OnDeconstruct.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay {
    public class BubblesController : BaseCommandController {

        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject] protected GameplayStateModel _gameplayStateModel;
        [Inject] protected GameplaySignals _gameplaySignals;

        [Inject] protected IOnScreenSensorEngine _onScreenSensorEngine;
        [Inject] protected ILevelScrollEngine _levelScrollEngine;

        /// <summary>
        /// Whether an active shot bubble existed at the last state change, kept so that only the
        /// present-to-absent edge is acted on.
        /// </summary>
        private bool _hasActiveShotBubble;

        protected override void OnPostConstruct() {
            _onScreenSensorEngine.GridNodeEnteredScreenSignal.AddListener(HandleGridNodeEnteredScreen);
            _onScreenSensorEngine.GridNodeLeftScreenSignal.AddListener(HandleGridNodeLeftScreen);
            _gameplaySignals.gameplayStateChangedSignal.AddListener(HandleGameplayStateChanged);
            _levelScrollEngine.StoppedScrollingSignal.AddListener(HandleLevelStoppedScrolling);
        }

        protected override void OnDeconstruct() {
            _onScreenSensorEngine.GridNodeEnteredScreenSignal.RemoveListener(HandleGridNodeEnteredScreen);
            _onScreenSensorEngine.GridNodeLeftScreenSignal.RemoveListener(HandleGridNodeLeftScreen);
            _gameplaySignals.gameplayStateChangedSignal.RemoveListener(HandleGameplayStateChanged);
            _levelScrollEngine.StoppedScrollingSignal.RemoveListener(HandleLevelStoppedScrolling);
        }

        private void HandleGridNodeEnteredScreen(GridNodeData gridNode) {
            _gameplayNoAllocCommands.GridNodeEnteredScreenCommand.Execute(gridNode);
        }

        private void HandleGridNodeLeftScreen(GridNodeData gridNode) {
            _gameplayNoAllocCommands.GridNodeLeftScreenCommand.Execute(gridNode);
        }

        private void HandleGameplayStateChanged() {
            var oldHasActiveShotBubble = _hasActiveShotBubble;
            _hasActiveShotBubble = _gameplayStateModel.activeShotBubble != null;

            // Example: a shot starts (false→true, nothing runs), then activeShotBubble becomes
            // null (true→false), so ShotBubbleFinishedCommand runs once. Later changes with no
            // shot bubble keep the flag false and do not repeat it.
            if (oldHasActiveShotBubble && !_hasActiveShotBubble) {
                _gameplayNoAllocCommands.ShotBubbleFinishedCommand.Execute();
            }
        }

        private void HandleLevelStoppedScrolling() {
            _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();
            // The dirty flag is set between the begin and end commands, like other edits to
            // gameplay state.
            _gameplayStateModel.isDirty = true;
            _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
        }
    }
}
