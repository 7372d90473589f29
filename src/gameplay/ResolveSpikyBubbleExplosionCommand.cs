/*
 * Decides whether a meeting of two bubbles sets off a spiky-bubble explosion and, if so, fires it.
 * Execute checks the conditions. GetExplodeCandidates fills a pooled HashSet with the nodes to
 * blow up, and ExplodeSpikedBubbles passes a copy of them to ExplodeGridNodesCommand with the
 * spiky bubble's position as origin. Every set taken from the pool is returned before Execute
 * ends.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay {
    public class ResolveSpikyBubbleExplosionCommand : BaseNoAllocCommand {
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        [Inject]
        protected IBubblesEngine _bubblesEngine;

        [Inject]
        protected GridNodeHashSetPool _gridNodeHashSetPool;

        [Inject]
        protected GameplayEngines _gameplayEngines;

        public bool Execute(BubbleData bubble1, BubbleData bubble2) {
            bool areNeighbors          = GridNodeData.AreNeighbors(bubble1.GridNodeData, bubble2.GridNodeData);
            bool isBubble1Spiky        = BubbleDataHelper.IsSpiky(bubble1);
            bool isBubble2Spiky        = BubbleDataHelper.IsSpiky(bubble2);
            bool spikyBubbleInvolved   = isBubble1Spiky || isBubble2Spiky;
            bool explosionShouldHappen = false;

            // Execute returns true only when four things hold: a spiky bubble is involved, neither
            // bubble is Destroyed, at least one node is on screen, and the nodes are not
            // neighbours. Otherwise nothing is spawned or exploded.
            if (spikyBubbleInvolved &&
                bubble1.state != BubbleState.Destroyed &&
                bubble2.state != BubbleState.Destroyed) {
                if (bubble1.GridNodeData.isOnScreen ||
                    bubble2.GridNodeData.isOnScreen) {
                    if (!areNeighbors) {
                        HashSet<GridNodeData> nodesToExplode =
                            GetExplodeCandidates(bubble1, bubble2);

                        if (nodesToExplode.Count > 0) {
                            // The origin is bubble1 when it is spiky, otherwise bubble2, so when
                            // both are spiky bubble1 is used.
                            ExplodeSpikedBubbles(nodesToExplode, isBubble1Spiky ? bubble1 : bubble2);
                            explosionShouldHappen = true;
                        }

                        _gridNodeHashSetPool.Despawn(nodesToExplode);
                    }
                }
            }

            return explosionShouldHappen;
        }

        HashSet<GridNodeData> GetExplodeCandidates(
            BubbleData bubble1,
            BubbleData bubble2
        ) {
            HashSet<GridNodeData> explodeCandidates = _gridNodeHashSetPool.Spawn();
            // A pooled set may still hold nodes from an earlier use, so it is cleared first.
            explodeCandidates.Clear();

            bool isBubble1Spiky = BubbleDataHelper.IsSpiky(bubble1);
            bool isBubble2Spiky = BubbleDataHelper.IsSpiky(bubble2);

            // Each spiky bubble marks the other bubble's node, so when both are spiky both nodes
            // end up in the set.
            if (isBubble1Spiky) {
                explodeCandidates.Add(bubble2.GridNodeData);
            }

            if (isBubble2Spiky) {
                explodeCandidates.Add(bubble1.GridNodeData);
            }

            return explodeCandidates;
        }

        void ExplodeSpikedBubbles(
            HashSet<GridNodeData> candidates,
            BubbleData origin
        ) {
            // The set is copied into a new list because Execute returns it to the pool as soon as
            // this call finishes.
            _gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(
                new ExplodeGridNodesEffectData(
                    new List<GridNodeData>(candidates),
                    _bubblesEngine.GetBubblePosition(origin),
                    GridNodesExplosionReason.SpikyBubble
                )
            );
        }
    }
}
