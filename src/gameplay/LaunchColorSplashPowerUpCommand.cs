/*
 * Colour-splash launch: picks one colour, then runs two spawner routines in parallel, one
 * preferring up-right and one up-left, and finishes when both end. Each spawner flies to up to six
 * nearby bubbles in turn, choosing among unvisited ones by distance and direction, and recolours
 * each after a short delay. Both spawners share the visited list, so they never target the same
 * node. Each recolour is wrapped in a gameplay state change and also removes any shell on that
 * node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay {
    public class LaunchColorSplashPowerUpCommand : BaseLaunchPowerUpCommand {
        [Inject] protected IBubblesEngine _bubblesEngine;
        [Inject] protected CannonModel _cannonModel;
        [Inject] protected FeatureFlags _featureFlags;

        private const int MAX_BUBBLES_PER_SPAWNER = 6;
        private const float SEARCH_RADIUS = 10;

        private BubbleColor _spawnColor;
        private int _bubblesPerSpawner;

        private readonly List<GridNodeData> _visitedGridNodes = new List<GridNodeData>();

        protected override IEnumerator LaunchRoutine() {
            // The colour comes from the current cannon bubble if it is not yet shot, otherwise
            // from the next bubble if it is not shot, otherwise from a freshly calculated next
            // cannon colour.
            _spawnColor = _cannonModel.CurrentBubble != null && !_cannonModel.CurrentBubble.isShot ?
                            _cannonModel.CurrentBubble.color : (_cannonModel.NextBubble != null && !_cannonModel.NextBubble.isShot ?
                                                                    _cannonModel.NextBubble.color : _gameplayNoAllocCommands.CalculateNextCannonBubbleColorCommand.Execute());
            _bubblesPerSpawner = MAX_BUBBLES_PER_SPAWNER;
            // Both routines are started before either is awaited, so the two spawners run at the
            // same time.
            var firstRoutine = _coroutineRunner.StartRoutine(ColorSpawnRoutine(new Vector2(1, 1)));
            var secondRoutine = _coroutineRunner.StartRoutine(ColorSpawnRoutine(new Vector2(-1, 1)));
            yield return firstRoutine;
            yield return secondRoutine;
        }

        protected override GridNodesExplosionReason GetExplosionReason() {
            // There is no explosion reason because this launch only recolours bubbles.
            return GridNodesExplosionReason.None;
        }

        private IEnumerator ColorSpawnRoutine(Vector2 preferedDirection) {
            var normalizedPreferedDirection = preferedDirection.normalized;

            var subEngine = _powerUpsEngine.ColorSplashSubEngine;
            var powerUpPosition = _powerUpsEngine.GetPowerUpPosition(PowerUpData);
            var spawnerData = new ColorSplashSpawnerData { color = _spawnColor };
            subEngine.PlayActivation(PowerUpData.ColorSplashPowerUpData);
            yield return subEngine.LaunchSpawnerAnimation(spawnerData, powerUpPosition);

            for (var i = 0; i < _bubblesPerSpawner; ++i) {
                var spawnerPosition = subEngine.GetSpawnerPosition(spawnerData);
                var candidates = _gridNodeEngine.FindGridNodesInArea(new CircularAreaVO { center = spawnerPosition, radius = SEARCH_RADIUS }, true);

                // Drops nodes with no bubble, nodes already claimed by either spawner, and nodes
                // whose golem exists but is not open.
                candidates.RemoveAll(n => n.BubbleData == null || _visitedGridNodes.Contains(n) || n.golemData != null && !n.golemData.isOpen);

                if (candidates.Count > 0) {
                    var candidate = candidates.Best(n => {
                        var candidateWorldPos = (Vector2)_gridNodeEngine.GetGridNodePosition(n);
                        var direction = (candidateWorldPos - spawnerPosition);
                        var directionNormalized = direction.normalized;
                        var dot = Vector2.Dot(normalizedPreferedDirection, directionNormalized);

                        var sqrMagnitude = direction.sqrMagnitude;

                        // The score is minus (squared distance − 5·dot), so it rises for nearer
                        // nodes and for alignment with the preferred direction. Example: a node 2
                        // units straight ahead scores −(4 − 5) = 1, while one 2 units directly
                        // behind scores −(4 + 5) = −9.
                        var score = -(sqrMagnitude - (SEARCH_RADIUS * dot/2.0f));
                        return score;
                    });

                    // The node is claimed before the fly animation yields, so the other spawner
                    // cannot pick it in the meantime.
                    _visitedGridNodes.Add(candidate);

                    yield return subEngine.FlyToBubble(spawnerData, candidate.BubbleData);
                    _coroutineRunner.StartRoutine(ChangeBubbleColorAfterDelayRoutine(spawnerData, candidate.BubbleData));
                } else {
                    // When nothing is left in range the loop stops early, and the spawner
                    // animation is still killed.
                    break;
                }
            }

            yield return subEngine.KillSpawnerAnimation(spawnerData);
        }

        private IEnumerator ChangeBubbleColorAfterDelayRoutine(ColorSplashSpawnerData spawnerData, BubbleData bubbleData) {
            yield return new WaitForSeconds(0.3f);

            // The bubble may leave the grid during the 0.3 s delay, so only bubbles still in Grid
            // state are recoloured.
            if (bubbleData.state == BubbleState.Grid) {
                ChangeBubbleColor(bubbleData);

                _powerUpsEngine.ColorSplashSubEngine.PlayColorAnimation(spawnerData, bubbleData);
            }
        }

        private void ChangeBubbleColor(BubbleData bubbleData) {

            _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();

            bubbleData.color = _spawnColor;
            _gameplayStateModel.isDirty = true;

            _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();

            _bubblesEngine.UpdateBubbleAppearanceColor(bubbleData);

            // A shell on the recoloured node is removed through the shelled-bubble command.
            if (bubbleData.GridNodeData.shellData != null) {
                _gameplayNoAllocCommands.RemoveShelledBubbleCommand.Execute(new List<ShelledBubbleData>() {
                    bubbleData.GridNodeData.shellData
                });
            }
        }
    }
}
