/*
 * Turns spiked bouncer signals into game effects. It always listens for bouncers that reach the
 * bottom sensor, and it subscribes to the engine's three collision signals once the engines have
 * loaded; teardown removes the same listeners. Bounce and spike hits act only while the bouncer is
 * on screen for the current scroll position. Spike hits remove shells or explode the touched grid
 * node, and balloon hits destroy the balloon.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay {
    internal class SpikedBouncerController : BaseController {
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject] protected GameplaySignals _gameplaySignals;
        [Inject] protected GameplayEngines _gameplayEngines;
        [Inject] protected SpikedBouncerModel _spikedBouncerModel;
        [Inject] protected ILevelScrollEngine _levelScrollEngine;
        [Inject] protected ILevelBottomSensorEngine _levelBottomSensorEngine;

        protected override void OnPostConstruct() {
            _gameplaySignals.gameplayEnginesLoadedSignal.AddListener(HandleGameplayEnginesLoaded);
            _levelBottomSensorEngine.SpikedBouncerTriggerSignal.AddListener(HandleSpikedBouncerReachedBottom);
        }

        /// <summary>
        /// Subscribes only when the engine exists; the same null check guards the removal in
        /// OnDeconstruct.
        /// </summary>
        void HandleGameplayEnginesLoaded() {
            if(_gameplayEngines.SpikedBouncersEngine != null) {
                _gameplayEngines.SpikedBouncersEngine.SpikedBouncerBouncedCollisionSignal.AddListener(HandleSpikedBouncerBouncedCollision);
                _gameplayEngines.SpikedBouncersEngine.SpikedBouncerSpikedCollisionSignal.AddListener(HandleSpikedBouncerSpikedCollision);
                _gameplayEngines.SpikedBouncersEngine.SpikedBouncerBalloonCollisionSignal.AddListener(HandleLiftingBalloonCollidesWithSpikes);
            }
        }

        protected override void OnDeconstruct() {
            _gameplaySignals.gameplayEnginesLoadedSignal.RemoveListener(HandleGameplayEnginesLoaded);
            _levelBottomSensorEngine.SpikedBouncerTriggerSignal.RemoveListener(HandleSpikedBouncerReachedBottom);

            if(_gameplayEngines.SpikedBouncersEngine != null) {
                _gameplayEngines.SpikedBouncersEngine.SpikedBouncerBouncedCollisionSignal.RemoveListener(HandleSpikedBouncerBouncedCollision);
                _gameplayEngines.SpikedBouncersEngine.SpikedBouncerSpikedCollisionSignal.RemoveListener(HandleSpikedBouncerSpikedCollision);
                _gameplayEngines.SpikedBouncersEngine.SpikedBouncerBalloonCollisionSignal.RemoveListener(HandleLiftingBalloonCollidesWithSpikes);
            }
        }

        /// <summary>
        /// The data leaves the model first so the per-update state command stops visiting it, then
        /// the engine animates and deactivates the object.
        /// </summary>
        private void HandleSpikedBouncerReachedBottom(SpikedBouncerData data) {
            _spikedBouncerModel.spikedBouncersData.Remove(data);
            _gameplayEngines.SpikedBouncersEngine.RemoveSpikedBouncer(data);
        }

        private void HandleSpikedBouncerBouncedCollision(SpikedBouncerData data) {
            // A bounce on a bouncer still above the screen top is ignored; otherwise the engine
            // starts the switch to spiked.
            if(_gameplayEngines.SpikedBouncersEngine.IsObjectOnScreen(data, _levelScrollEngine.GetCurrentScreenTopY())) {
                _gameplayEngines.SpikedBouncersEngine.BouncerCollision(data);
            }
        }

        private void HandleSpikedBouncerSpikedCollision(GridNodeData gridNodeData, SpikedBouncerData spikedBouncerData) {
            if(_gameplayEngines.SpikedBouncersEngine.IsObjectOnScreen(spikedBouncerData, _levelScrollEngine.GetCurrentScreenTopY())) {
                // A shell takes precedence: the shell is removed and the node's contents are left
                // alone for this hit.
                if(gridNodeData.shellData != null) {
                    _gameplayNoAllocCommands.RemoveShelledBubbleCommand.Execute(new List<ShelledBubbleData> {gridNodeData.shellData});
                } else {
                    // Nodes holding no bubble, collectible or sticky bubble are skipped.
                    if(gridNodeData.BubbleData != null || gridNodeData.ObjectiveCollectibleData != null || gridNodeData.StickyBubbleData != null) {
                        // A node with a bubble explodes only when it is itself on screen; nodes
                        // holding only a collectible or sticky bubble explode regardless.
                        if(gridNodeData.BubbleData == null || gridNodeData.isOnScreen) {
                            // A bubble in Grid state selects POWER_UP_X_SHAPE; a bubble in any
                            // other state, or no bubble at all, selects POWER_UP_SIMPLE.
                            GridNodesExplosionReason gridNodesExplosionReason = gridNodeData.BubbleData != null && gridNodeData.BubbleData.state == BubbleState.Grid
                                ? GridNodesExplosionReason.POWER_UP_X_SHAPE
                                : GridNodesExplosionReason.POWER_UP_SIMPLE;
                            _gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(new ExplodeGridNodesEffectData(new List<GridNodeData> {gridNodeData},
                                gridNodesExplosionReason));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any contact between a balloon and the spikes destroys the balloon; no on-screen check is
        /// made.
        /// </summary>
        private void HandleLiftingBalloonCollidesWithSpikes(LiftingBalloonData liftingBalloon) {
            _gameplayNoAllocCommands.DestroyLiftingBalloonCommand.Execute(liftingBalloon);
        }
    }
}
