/*
 * Fire bomb launch: after activation, fire spreads from bubble to bubble. It starts at the closest
 * on-screen, non-burning bubble within 6 units. A new bubble ignites every 0.35 s, up to six in
 * all. Each lit bubble explodes 1 s later unless it is already destroyed. _burningBubbles holds
 * the nodes still burning; it decides where fire spreads next, and the launch ends only once it is
 * empty.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay.Launch {
	public class LaunchFireBombPowerUpCommand: BaseLaunchPowerUpCommand {
		private const float IGNITE_RANGE = 6f;
		private const int FIRE_COUNT = 6;
		private const float SPREAD_DELAY = 0.35f;
		private const float BURN_TIME = 1.0f;

		[Inject] protected IBubblesEngine _bubblesEngine;

		private readonly List<GridNodeData> _burningBubbles = new List<GridNodeData>(FIRE_COUNT);

		protected override IEnumerator LaunchRoutine() {
			yield return _powerUpsEngine.FireBombSubEngine.PlayActivation(PowerUpData.FireBombPowerUpData);

			var position = _powerUpsEngine.GetPowerUpPosition(PowerUpData);
            BubbleData closestBubble = FindBubbleToFire(position);
			if (closestBubble != null) {
				var counter = FIRE_COUNT;
				GridNodeData currentBubbleNode = closestBubble.GridNodeData;
				Vector2 lastBurnPosition = position;

				// The counter starts at 6 and drops after each spread, so there are at most six
				// burns. The bubble lit at 0 s explodes at 1 s, after others have ignited at 0.35
				// s and 0.7 s.
				while (currentBubbleNode != null && counter > 0) {
					_burningBubbles.Add(currentBubbleNode);
					BurnBubble(currentBubbleNode.BubbleData, lastBurnPosition);
					yield return new WaitForSeconds(SPREAD_DELAY);
					_burningBubbles.RemoveAll(node => node.BubbleData.state == BubbleState.Destroyed);

					// The chain stops if the bubble just lit was destroyed during the spread
					// delay, before its own burn ended.
					if (currentBubbleNode.BubbleData.state != BubbleState.Destroyed) {
                        lastBurnPosition = _bubblesEngine.GetBubblePosition(currentBubbleNode.BubbleData);
						currentBubbleNode = FindNextBubbleToBurn();
						counter--;
					} else {
						break;
					}
				}

				// Waits until every burn routine has finished and removed its node, so the
				// power-up is removed after the last explosion.
				while (_burningBubbles.Count > 0) {
					yield return null;
				}
			}
		}

		protected override GridNodesExplosionReason GetExplosionReason() {
			return GridNodesExplosionReason.FireBombPowerUp;
		}

		private GridNodeData FindNextBubbleToBurn() {
			GridNodeData nextNode = null;
			// Walks the burning nodes from newest to oldest. For each, it prefers an adjacent
			// bubble with no burning effect, then the closest non-burning on-screen bubble in
			// range of that node. It returns null if no node yields one.
			for (var i = _burningBubbles.Count - 1; i >= 0; i--) {
				List<GridNodeData> freeAdjacents = _burningBubbles[i].adjacentNodes.FindAll(node => node.BubbleData != null && node.BubbleData.fireBombBurningEffect == null);
				if (freeAdjacents.Count > 0) {
					nextNode = freeAdjacents.Any();
					break;
				}
				BubbleData bubble = FindBubbleToFire((Vector2)_gridNodeEngine.GetGridNodePosition(_burningBubbles[i]));
				if (bubble != null) {
					nextNode = bubble.GridNodeData;
					break;
				}
			}
			return nextNode;
		}

		private BubbleData FindBubbleToFire(Vector2 position) {
			var area = new CircularAreaVO { center = position, radius = IGNITE_RANGE };
			List<GridNodeData> bubblesInBurnArea = _gridNodeEngine.FindGridNodesInArea(area, true);
			bubblesInBurnArea.RemoveAll(n => !n.isOnScreen);
			return FindClosestNotBurningBubble(position, bubblesInBurnArea);
		}

		private BubbleData FindClosestNotBurningBubble(Vector2 position, List<GridNodeData> gridNodes) {
			BubbleData closestBubbleData = null;
			// The −1 start is never compared, because the first eligible bubble is taken through
			// the null check.
			float closestSqrDistance = -1;
			foreach (GridNodeData gridNodeData in gridNodes) {
				BubbleData bubbleData = gridNodeData.BubbleData;
                if (bubbleData != null && bubbleData.fireBombBurningEffect == null) {
					float sqrDistance = (position - _bubblesEngine.GetBubblePosition(bubbleData)).sqrMagnitude;
					if (closestBubbleData == null || sqrDistance < closestSqrDistance) {
						closestBubbleData = bubbleData;
						closestSqrDistance = sqrDistance;
					}
				}
			}
			return closestBubbleData;
		}

		private void BurnBubble(BubbleData bubbleData, Vector2 burnOrigin) {
			bubbleData.fireBombBurningEffect = new FireBombBurningEffectData {
				bubbleData = bubbleData
			};

			_powerUpsEngine.FireBombSubEngine.AddBurningEffectToBubble(bubbleData.fireBombBurningEffect, burnOrigin);
			// This is not awaited; the routine drops the node from _burningBubbles whether or not
			// it exploded.
			StartCoroutine(BurnBubbleRoutine(bubbleData.fireBombBurningEffect.bubbleData));
		}

		private IEnumerator BurnBubbleRoutine(BubbleData bubbleData) {
			yield return new WaitForSeconds(BURN_TIME);
			if (bubbleData.state != BubbleState.Destroyed) {
				_gameplayNoAllocCommands.ExplodeGridNodesCommand
					.Execute(new ExplodeGridNodesEffectData(
						new List<GridNodeData> { bubbleData.GridNodeData },
						GetExplosionReason()
						));
			}
			_burningBubbles.Remove(bubbleData.GridNodeData);
		}
	}
}
