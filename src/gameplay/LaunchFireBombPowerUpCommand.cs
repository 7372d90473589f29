/*
 * Plays the fire bomb activation, then sets fire to up to FIRE_COUNT on-screen bubbles one after
 * another. The first is the unburnt bubble nearest the power-up, and each later one comes from
 * around the newest bubble that is still burning. BurnBubble marks a bubble, adds it to the shared
 * _burningBubbles list and starts a routine that explodes it after BURN_TIME and then takes it off
 * the list. The spread stops when the counter runs out, no target is found, or the current bubble
 * was destroyed during the delay. LaunchRoutine then waits for the list to empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.gameplay
{
	public class LaunchFireBombPowerUpCommand : BaseLaunchPowerUpCommand
	{
		/// <summary>
		/// Nodes set on fire and not yet burnt out. The launch loop adds to it, and
		/// BurnBubbleRoutine and the RemoveAll after each delay take nodes out.
		/// </summary>
		private readonly List<GridNodeData> _burningBubbles = new List<GridNodeData>(FIRE_COUNT);

		[Inject]
		protected IBubblesEngine _bubblesEngine;

		private const float IGNITE_RANGE = 6.0f;
		private const int FIRE_COUNT = 6;
		/// <summary>
		/// With BURN_TIME at 1.0, a bubble lit at 0 s explodes at 1.0 s, after the ignitions at
		/// 0.35 s and 0.70 s, so about three bubbles burn at once.
		/// </summary>
		private const float SPREAD_DELAY = 0.35f;
		private const float BURN_TIME = 1.0f;


		protected override IEnumerator LaunchRoutine()
		{
			// The power-up's position is read only after the activation has finished playing.
			yield return _powerUpsEngine.FireBombSubEngine.PlayActivation(PowerUpData.FireBombPowerUpData);

			var position = _powerUpsEngine.GetPowerUpPosition(PowerUpData);

			var closestBubble = FindBubbleToFire(position);

			if (closestBubble != null)
			{
				var counter = FIRE_COUNT;

				var currentBubbleNode = closestBubble.GridNodeData;
				var lastBurnPosition = position;

				while (currentBubbleNode != null && counter > 0)
				{
					_burningBubbles.Add(currentBubbleNode);

					BurnBubble(currentBubbleNode.BubbleData, lastBurnPosition);

					yield return new WaitForSeconds(SPREAD_DELAY);

					// Nodes destroyed by anything else during the delay are dropped, so
					// FindNextBubbleToBurn never spreads from them.
					_burningBubbles.RemoveAll(node => node.BubbleData.state == BubbleState.Destroyed);

					// Only a step that carries on uses up the counter, so six starting values
					// allow at most six ignitions.
					if (currentBubbleNode.BubbleData.state != BubbleState.Destroyed)
					{
						// This position becomes the burnOrigin of the next ignition.
						lastBurnPosition = _bubblesEngine.GetBubblePosition(currentBubbleNode.BubbleData);
						
						currentBubbleNode = FindNextBubbleToBurn();

						counter--;
					}

					else
					{
						break;
					}
				}

				while (_burningBubbles.Count > 0) // waiting for all affected bubbles to burn out before ending the fire bomb powerup
				{
					yield return null;
				}
			}
		}

		protected override GridNodesExplosionReason GetExplosionReason()
		{
			return GridNodesExplosionReason.FireBombPowerUp;
		}

		/// <summary>
		/// Walks _burningBubbles from newest to oldest. For each node it first looks for a
		/// neighbour with a bubble that is not yet burning, and otherwise for the nearest such
		/// on-screen bubble within IGNITE_RANGE. The first hit wins; a null result ends the launch
		/// loop.
		/// </summary>
		private GridNodeData FindNextBubbleToBurn()
		{
			GridNodeData result = null;
			var continueSearch = true;
			for (var burningBubblesIndex = _burningBubbles.Count - 1; burningBubblesIndex >= 0; burningBubblesIndex--)
			{
				var burningBubble = _burningBubbles[burningBubblesIndex];

				var adjacentNodes = burningBubble.adjacentNodes.FindAll(node => node.BubbleData != null && node.BubbleData.fireBombBurningEffect == null);
				if (adjacentNodes.Count > 0)
				{
					result = adjacentNodes.Any();
					continueSearch = false;
				}
				else
				{
					var closestBubble = FindBubbleToFire(_gridNodeEngine.GetGridNodePosition(burningBubble));
					if (closestBubble != null)
					{
						result = closestBubble.GridNodeData;
						continueSearch = false;
					}
				}
				if (!continueSearch)
				{
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Takes the nodes inside a circle of radius IGNITE_RANGE around the position and drops
		/// off-screen ones. Returns the nearest unburnt bubble, or null.
		/// </summary>
		private BubbleData FindBubbleToFire(Vector2 position)
		{
			var gridNodes = _gridNodeEngine.FindGridNodesInArea(new CircularAreaVO { center = position, radius = IGNITE_RANGE }, true);

			gridNodes.RemoveAll(n => !n.isOnScreen);

			return FindClosestNotBurningBubble(position, gridNodes);
		}

		/// <summary>
		/// A bubble counts as unburnt while fireBombBurningEffect is null. Squared distances give
		/// the same order as real ones. The -1 start value is never compared, because the first
		/// match is taken through the null check, and the strict &lt; keeps the earlier node on a
		/// tie.
		/// </summary>
		private BubbleData FindClosestNotBurningBubble(Vector2 position, List<GridNodeData> gridNodes)
		{
			BubbleData closestBubble = null;
			var closestBubbleDist = -1.0f;

			foreach (var gridNode in gridNodes)
			{
				var bubble = gridNode.BubbleData;
				if (bubble != null && bubble.fireBombBurningEffect == null)
				{
					var bubbleDist = (position - _bubblesEngine.GetBubblePosition(bubble)).sqrMagnitude;

					if (closestBubble == null || bubbleDist < closestBubbleDist)
					{
						closestBubble = bubble;
						closestBubbleDist = bubbleDist;
					}
				}
			}
			return closestBubble;
		}

		private void BurnBubble(BubbleData bubbleData, Vector2 burnOrigin)
		{
			// The effect is set at once, so the searches skip this bubble from this point on.
			bubbleData.fireBombBurningEffect = new FireBombBurningEffectData {bubbleData = bubbleData};

			_powerUpsEngine.FireBombSubEngine.AddBurningEffectToBubble(bubbleData.fireBombBurningEffect, burnOrigin);

			StartCoroutine(BurnBubbleRoutine(bubbleData.fireBombBurningEffect.bubbleData));
		}

		/// <summary>
		/// A bubble that is already destroyed is not exploded again. Its node leaves
		/// _burningBubbles in both cases, which lets the final wait in LaunchRoutine end.
		/// </summary>
		private IEnumerator BurnBubbleRoutine(BubbleData bubbleData)
		{
			yield return new WaitForSeconds(BURN_TIME);

			if (bubbleData.state != BubbleState.Destroyed)
			{
				_gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(new ExplodeGridNodesEffectData(new List<GridNodeData> {bubbleData.GridNodeData}, GetExplosionReason()));
			}
			_burningBubbles.Remove(bubbleData.GridNodeData);
		}
	}
}
