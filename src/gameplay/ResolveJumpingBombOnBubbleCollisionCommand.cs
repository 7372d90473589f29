/*
 * Triggers jumping-bomb power-ups around a collision. The other bubble's bomb fires whenever it
 * has one. When both bubbles are in the grid, bombs on any bubble next to the shot bubble's node
 * fire too. Each activation goes through the bubble-hit activation command, with the shot bubble
 * as the direction source.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class ResolveJumpingBombOnBubbleCollisionCommand : BaseNoAllocCommand
	{
		#region [STATE]
		//--------------------------------------------------------
		[Inject] protected GameplayNoAllocCommands	_gameplayNoAllocCommands;

		//
		#endregion [STATE] ..........................................................

		#region [INTERFACE]
		//--------------------------------------------------------
		public void Execute(BubbleData shotBubble, BubbleData otherBubble)
		{
			if (otherBubble.powerUp != null && otherBubble.powerUp.type == PowerUpType.JumpingBomb)
			{
				_gameplayNoAllocCommands.ActivateJumpingBombOnBubbleHitCommand.Execute(shotBubble, otherBubble);
			}
			
			// Adjacency is read from the shot bubble's node, so this only reaches neighbors once
			// the shot bubble sits in the grid.
			if (shotBubble.state == BubbleState.Grid && otherBubble.state == BubbleState.Grid)
			{
				List<GridNodeData> adjacent 	= shotBubble.GridNodeData.adjacentNodes;

				for (int j = adjacent.Count, i = 0; i < j; i++)
				{
					GridNodeData adjacentNode	= adjacent[i];
					BubbleData adjBubble		= adjacentNode.BubbleData;

					// Empty adjacent nodes are skipped.
					if (adjBubble != null)
					{
						if (adjBubble.powerUp != null && adjBubble.powerUp.type == PowerUpType.JumpingBomb)
						{
							_gameplayNoAllocCommands.ActivateJumpingBombOnBubbleHitCommand.Execute(shotBubble, adjBubble);
						}
					}
				}
			}
		}

		#endregion [INTERFACE] ..........................................................
	}
}
