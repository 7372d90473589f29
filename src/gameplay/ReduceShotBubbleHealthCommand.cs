/*
 * Damages a shot bubble on every collision, 3 hit points against obstacles and 1 otherwise. Once
 * its health is zero or below, its grid node explodes with the ran-out-of-lives reason.
 */
using UnityEngine;
using System.Collections.Generic;

namespace fenlevio.gameplay
{
	public class ReduceShotBubbleHealthCommand : BaseNoAllocCommand
	{
		#region [CONFIG]
		//----------------------------------------
		private const int DEFAULT_COLLISION_HP_IMPACT 	= 1;
		private const int OBSTACLE_COLLISION_HP_IMPACT	= 3;

		//
		#endregion [CONFIG] ......................................................

		#region [STATE]
		//--------------------------------------------------------
		[Inject] protected GameplayNoAllocCommands	_gameplayNoAllocCommands;

		//
		#endregion [STATE] ..........................................................

		#region [INTERFACE]
		//--------------------------------------------------------
		public void Execute(BubbleData bubble, bool isObstacle)
		{
			if (bubble.state == BubbleState.Shot)
			{
				ReduceHealthOfShotBubble( bubble, isObstacle );

				// E.g. health 4 against obstacles goes 4 → 1 → -2 and explodes on the second hit;
				// any value at or below zero triggers, not only exactly zero.
				if (bubble.shotHealth <= 0)
				{
					// The bubble's own node is wrapped in a one-element list, so only that node is
					// exploded.
					_gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute( new ExplodeGridNodesEffectData( new List<GridNodeData>() { bubble.GridNodeData }, GridNodesExplosionReason.ShotBubbleRanOutOfLives ) );
				}
			}
		}

		//--------------------------------------------------------
		private static void ReduceHealthOfShotBubble(BubbleData bubble, bool isObstacle)
		{
			// Static and stateless; only the bubble's shotHealth changes.
			bubble.shotHealth	-= (isObstacle) ? OBSTACLE_COLLISION_HP_IMPACT : DEFAULT_COLLISION_HP_IMPACT;
		}

		#endregion [INTERFACE] ..........................................................
	}
}
