/*
 * Color splash launch: two spawners leave the power-up, one preferring direction (1, 1) and one
 * (-1, 1). Each repaints up to six grid bubbles in one chosen color. The spawners run in parallel
 * and share _spawnColor and the visited-node list, which stops them from targeting the same
 * bubble. Repaints run as separate delayed routines, so the launch can end before the last color
 * change.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

namespace fenlevio.gameplay.Launch {
	public class ColorSplashSpawnerData : fenlevio.foundation.BehaviourData<ColorSplashSpawnerBehaviour> {
		public BubbleColor color;
	}

	public class LaunchColorSplashPowerUpCommand: BaseLaunchPowerUpCommand {
		private const int MAX_BUBBLES_PER_SPAWNER = 6;
		private const float SEARCH_RADIUS = 10f;
		private BubbleColor _spawnColor;
		private int _bubblesPerSpawner;

		private readonly List<GridNodeData> _visitedGridNodes = new List<GridNodeData>();

		[Inject] protected IBubblesEngine _bubblesEngine;
		[Inject] protected CannonModel _cannonModel;
		[Inject] protected FeatureFlags _featureFlags;

		protected override IEnumerator LaunchRoutine() {
			// The color comes from the current cannon bubble if it is not shot yet, else from the
			// next bubble if it is not shot. Otherwise the cannon rule picks a fresh color from
			// completelyOnScreenColors.
			_spawnColor = _cannonModel.CurrentBubble != null && !_cannonModel.CurrentBubble.isShot
				? _cannonModel.CurrentBubble.color
				: _cannonModel.NextBubble != null && !_cannonModel.NextBubble.isShot
					? _cannonModel.NextBubble.color
					: _cannonModel.CurrentCannonRule.GetNextColor(_gameplayStateModel.completelyOnScreenColors);
			_bubblesPerSpawner = MAX_BUBBLES_PER_SPAWNER;

			var firstRoutine = _coroutineRunner.StartRoutine(ColorSpawnRoutine(new Vector2(1, 1)));
			var secondRoutine = _coroutineRunner.StartRoutine(ColorSpawnRoutine(new Vector2(-1, 1)));
			// Both routines are started before either is awaited, so the two spawners animate at
			// the same time.
			yield return firstRoutine;
			yield return secondRoutine;
		}

		protected override GridNodesExplosionReason GetExplosionReason() {
			return GridNodesExplosionReason.None;
		}

		private IEnumerator ColorSpawnRoutine(Vector2 preferedDirection) {
			Vector2 normalizedPreferedDirection = preferedDirection.normalized;
			IColorSplashPowerUpSubEngine subEngine = _powerUpsEngine.ColorSplashSubEngine;
			Vector2 powerUpPosition = _powerUpsEngine.GetPowerUpPosition(PowerUpData);
			var spawnerData = new ColorSplashSpawnerData {
				color = _spawnColor
			};

			subEngine.PlayActivation(PowerUpData.ColorSplashPowerUpData);

			yield return subEngine.LaunchSpawnerAnimation(spawnerData, powerUpPosition);

			for (var i = 0; i < _bubblesPerSpawner; i++) {
				Vector2 spawnerPosition = subEngine.GetSpawnerPosition(spawnerData);
				var area = new CircularAreaVO { center = spawnerPosition, radius = SEARCH_RADIUS };
				List<GridNodeData> candidates = _gridNodeEngine.FindGridNodesInArea(area, true);
                // Only nodes that hold a bubble and were not claimed by either spawner remain.
                // With none left, the spawner stops early.
                candidates.RemoveAll(n => n.BubbleData == null || _visitedGridNodes.Contains(n));

                if (candidates.Count > 0) {
                    var candidate = candidates.Best(n => {
                        Vector2 candidatePosition = (Vector2)_gridNodeEngine.GetGridNodePosition(n);
                        Vector2 delta = candidatePosition - spawnerPosition;
                        Vector2 deltaNormalized = delta.normalized;

                        float preferenceScore = Vector2.Dot(normalizedPreferedDirection, deltaNormalized);
                        float distanceScore = delta.sqrMagnitude;
                        // This equals 5 × alignment − squared distance. A node 2 units straight
                        // ahead scores 5 − 4 = 1, and one 1 unit directly behind scores −5 − 1 =
                        // −6. So closeness dominates, and direction shifts the choice between
                        // nearby nodes.
                        float score = -(distanceScore - SEARCH_RADIUS * preferenceScore / 2);
                        return score;
                    });

					// The node is claimed before the flight, so the other spawner cannot choose it
					// while this one is flying.
					_visitedGridNodes.Add(candidate);
					yield return subEngine.FlyToBubble(spawnerData, candidate.BubbleData);
					// This is not awaited, so the next flight starts while this color change is
					// still pending.
					_coroutineRunner.StartRoutine(ChangeBubbleColorAfterDelayRoutine(spawnerData, candidate.BubbleData));
				}
                else {
                    break;
                }
			}

			yield return subEngine.KillSpawnerAnimation(spawnerData);
		}

		private IEnumerator ChangeBubbleColorAfterDelayRoutine(ColorSplashSpawnerData spawnerData, BubbleData bubbleData) {
			yield return new WaitForSeconds(0.3f);

			// The bubble may have left the grid during the 0.3 s delay, and then it is not
			// repainted.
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
			_bubblesEngine.UpdateBubbleColor(bubbleData);
			if (bubbleData.GridNodeData.shellData != null) {
				// Any shell on the repainted bubble's node is removed after the visual color
				// update.
				_gameplayNoAllocCommands.RemoveShelledBubbleCommand.Execute(new List<ShelledBubbleData>() { bubbleData.GridNodeData.shellData });
			}
		}
	}
}
