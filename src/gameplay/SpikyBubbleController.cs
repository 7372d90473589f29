/*
 * Connects spiky bubble gameplay to signals, but only after engines load and only if a spiky
 * bubble engine exists. It then listens to the bottom sensor, grid node removal, finished delayed
 * shots and the engine's two spike signals. A spike touching a bubble resolves a collision.
 * Touching a weak neighbour explodes that neighbour's node. Each finished shot toggles every spiky
 * bubble. When a node is removed or reaches the bottom sensor, its spiky bubble is torn down.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class SpikyBubbleController : BaseController
    {
        [Inject]
        protected SpikyBubbleModel _model;

        [Inject]
        protected ILevelBottomSensorEngine _levelBottomSensorEngine;

        [Inject]
        protected GameplayEngines _gameplayEngines;

        [Inject]
        protected LevelModel _levelModel;

        [Inject]
        protected GameplaySignals _gameplaySignals;

        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        [Inject]
        protected IBubblesEngine _bubblesEngine;

        protected override void OnPostConstruct ()
        {
            _gameplaySignals.gameplayEnginesLoadedSignal.AddListener (HandleEnginesLoaded);
        }

        private void HandleEnginesLoaded ()
        {
            // Levels without a spiky bubble engine never get these listeners. OnDeconstruct checks
            // the same condition before removing them.
            if (_gameplayEngines.spikyBubbleEngine != null)
            {
                _levelBottomSensorEngine.GridNodeTriggerSignal.AddListener (HandleBottomSensorTriggered);
                _levelModel.OnRemovedGridNodeSignal.AddListener (HandleGridNodeRemoved);

                _gameplaySignals.DelayedShotBubbleFinishedSignal.AddListener (HandleShotBubble);
                _gameplayEngines.spikyBubbleEngine.SpikesTriggerEnterSignal.AddListener (HandleSpikesTriggerEnter);
                _gameplayEngines.spikyBubbleEngine.SpikesTouchedWeakNeighbourSignal.AddListener (HandleSpikesTouchedWeakNeighbour);
            }
        }

        protected override void OnDeconstruct ()
        {
            _gameplaySignals.gameplayEnginesLoadedSignal.RemoveListener (HandleEnginesLoaded);

            if (_gameplayEngines.spikyBubbleEngine != null)
            {
                _levelBottomSensorEngine.GridNodeTriggerSignal.RemoveListener (HandleBottomSensorTriggered);
                _levelModel.OnRemovedGridNodeSignal.RemoveListener (HandleGridNodeRemoved);

                _gameplaySignals.DelayedShotBubbleFinishedSignal.RemoveListener (HandleShotBubble);
                _gameplayEngines.spikyBubbleEngine.SpikesTriggerEnterSignal.RemoveListener (HandleSpikesTriggerEnter);
                _gameplayEngines.spikyBubbleEngine.SpikesTouchedWeakNeighbourSignal.RemoveListener (HandleSpikesTouchedWeakNeighbour);
            }
        }

        private void HandleSpikesTriggerEnter (SpikyBubbleData spikyBubbleData, BubbleData bubbleData)
        {
            // Every gameplay handler here wraps its command between the Begin and End state change
            // commands. Keep that pairing when adding work.
            _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute ();

            // This passes the bubble on the spiky bubble's own node, not the spiky data, along
            // with the bubble that hit the spikes.
            _gameplayNoAllocCommands.ResolveSpikyBubbleCollisionCommand.Execute (spikyBubbleData.gridNode.BubbleData, bubbleData);

            _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute ();
        }

        private void HandleSpikesTouchedWeakNeighbour (SpikyBubbleData spikyBubbleData, BubbleData bubbleData)
        {
            _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute ();

            // Only the touched neighbour's node is exploded. The spiky bubble's current bubble
            // position and the SpikyBubble reason are passed with it.
            _gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute (new ExplodeGridNodesEffectData (new List<GridNodeData> () { bubbleData.GridNodeData },
                _bubblesEngine.GetBubblePosition(spikyBubbleData.gridNode.BubbleData), GridNodesExplosionReason.SpikyBubble));

            _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute ();
        }

        private void HandleShotBubble ()
        {
            _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute ();

            // Spikes flip once each time a delayed shot finishes.
            _gameplayNoAllocCommands.ToggleSpikyBubblesCommand.Execute ();

            _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute ();
        }

        private void HandleGridNodeRemoved (GridNodeData gridNode)
        {
            DestroySpikyBubble (gridNode);
        }

        private void HandleBottomSensorTriggered (GridNodeData gridNode)
        {
            DestroySpikyBubble (gridNode);
        }

        /// <summary>
        /// The null check lets nodes without a spiky bubble, and repeated calls, pass harmlessly,
        /// because the reference is cleared at the end. The order is: remove from the model,
        /// destroy through the engine, then clear the node's field.
        /// </summary>
        private void DestroySpikyBubble (GridNodeData gridNode)
        {
            if (gridNode.spikyBubbleData != null)
            {
                _model.spikyBubbles.Remove (gridNode.spikyBubbleData);
                _gameplayEngines.spikyBubbleEngine.Destroy (gridNode.spikyBubbleData);
                gridNode.spikyBubbleData = null;
            }
        }
    }
}
