/*
 * Applies the effects of spikes hitting things. The controller listens to the bottom sensor from
 * construction, but hooks the spikes engine's collision signals only after the gameplay engines
 * finish loading, and only when that engine is non-null. OnDeconstruct undoes both with the same
 * null check. A grid node hit becomes shell removal or a single-node explosion, a balloon hit
 * destroys the balloon, and spikes reaching the bottom are removed through the engine.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay {
    public class SpikesController : BaseController {
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        [Inject]
        protected GameplayEngines _gameplayEngines;

        [Inject]
        protected GameplaySignals _gameplaySignals;

        [Inject]
        protected ILevelBottomSensorEngine _levelBottomSensorEngine;

        protected override void OnPostConstruct() {
            _levelBottomSensorEngine.SpikesTriggerSignal.AddListener(HandleSpikesReachedBottom);
            _gameplaySignals.gameplayEnginesLoadedSignal.AddListener(HandleGameplayEnginesLoaded);
        }

        void HandleGameplayEnginesLoaded() {
            // spikesEngine is read here, after loading, rather than in OnPostConstruct, and it is
            // skipped when null.
            if (_gameplayEngines.spikesEngine != null) {
                _gameplayEngines.spikesEngine.CollidesWithGridNodeSignal.AddListener(
                    HandleGridNodeCollidesWithSpikes);
                _gameplayEngines.spikesEngine.CollidesWithLiftingBalloonSignal.AddListener(
                    HandleLiftingBalloonCollidesWithSpikes);
            }
        }

        protected override void OnDeconstruct() {
            if (_gameplayEngines.spikesEngine != null) {
                _gameplayEngines.spikesEngine.CollidesWithGridNodeSignal.RemoveListener(
                    HandleGridNodeCollidesWithSpikes);
                _gameplayEngines.spikesEngine.CollidesWithLiftingBalloonSignal.RemoveListener(
                    HandleLiftingBalloonCollidesWithSpikes);
            }

            _levelBottomSensorEngine.SpikesTriggerSignal.RemoveListener(HandleSpikesReachedBottom);
            _gameplaySignals.gameplayEnginesLoadedSignal.RemoveListener(HandleGameplayEnginesLoaded);
        }

        void HandleGridNodeCollidesWithSpikes(GridNodeData gridNodeData) {
            // Spikes destroy the shell first.
            if (gridNodeData.shellData != null) {
                // A shelled node only loses its shell on this hit; whatever is inside is not
                // exploded by the same collision.
                RemoveShelledBubbleCommand command = _gameplayNoAllocCommands.RemoveShelledBubbleCommand;
                List<ShelledBubbleData>          dataToRemove =
                    new List<ShelledBubbleData>();
                dataToRemove.Add(gridNodeData.shellData);
                command.Execute(dataToRemove);
            }
            else if (IsGridNodeTypeAffectedBySpikes(gridNodeData)) {
                // A node with no bubble explodes wherever it is, but a node with a bubble explodes
                // only while on screen.
                if (gridNodeData.BubbleData == null || gridNodeData.isOnScreen) {
                    // A missing bubble, or a bubble not in the Present state, counts as an empty
                    // collectible. For example, an on-screen node with a Present bubble gives
                    // BubbleDestroyedBySpike, while a node holding only an objective collectible
                    // gives EmptyCollectibleDestroyedBySpike.
                    GridNodesExplosionReason explosionReason = (gridNodeData.BubbleData == null ||
                                                                gridNodeData.BubbleData.state !=
                                                                BubbleState.Present) ?
                                                                   GridNodesExplosionReason.EmptyCollectibleDestroyedBySpike :
                                                                   GridNodesExplosionReason
                                                                      .BubbleDestroyedBySpike;
                    ExplodeGridNodesCommand command = _gameplayNoAllocCommands.ExplodeGridNodesCommand;
                    // ExplodeGridNodesEffectData takes a list, so the single node is wrapped in a
                    // fresh one.
                    List<GridNodeData>      nodesToExplode = new List<GridNodeData>();
                    nodesToExplode.Add(gridNodeData);
                    command.Execute(new ExplodeGridNodesEffectData(nodesToExplode, explosionReason));
                }
            }
        }

        void HandleLiftingBalloonCollidesWithSpikes(LiftingBalloonData liftingBalloon) {
            _gameplayNoAllocCommands.DestroyLiftingBalloonCommand.Execute(liftingBalloon);
        }

        void HandleSpikesReachedBottom(SpikesData spikes) {
            _gameplayEngines.spikesEngine.RemoveSpikes(spikes);
        }

        // Spikes destroy bubbles, objective collectibles and sticky bubbles.
        static bool IsGridNodeTypeAffectedBySpikes(GridNodeData gridNodeData) {
            return gridNodeData.BubbleData != null || gridNodeData.ObjectiveCollectibleData != null ||
                   gridNodeData.StickyBubbleData != null;
        }
    }
}
