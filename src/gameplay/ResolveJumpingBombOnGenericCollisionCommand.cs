/*
 * Fires a jumping bomb carried by a bubble when the bubble strikes a sliding bouncer faster than
 * the threshold; other collider types and slower hits do nothing.
 */
using UnityEngine;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class ResolveJumpingBombOnGenericCollisionCommand : BaseNoAllocCommand
	{
		#region [CONFIG]
		/// <summary>
		/// E.g. a collision velocity of magnitude 0.3 fires the bomb, while 0.2 does not.
		/// </summary>
		private const float SHOT_BUBBLE_COLLISION_MAGNITUDE_THRESHOLD	= 0.25f;

		#endregion [CONFIG]

		#region [STATE]
		//--------------------------------------------------------
		[Inject] protected GameplayNoAllocCommands	_gameplayNoAllocCommands;

		//
		#endregion [STATE] ..........................................................

		#region [INTERFACE]
		//--------------------------------------------------------
		public void Execute(BubbleCollisionVO collisionVO, BubbleData bubble)
		{
			if (bubble.powerUp != null && bubble.powerUp.type == PowerUpType.JumpingBomb)
			{
				ColliderType	otherColliderType	= collisionVO.otherColliderType;
                // Only SlidingBouncer has a case; any other collider type passes through with no
                // action.
                switch(otherColliderType)
				{
					case ColliderType.SlidingBouncer:
						if (collisionVO.collisionVelocity.magnitude > SHOT_BUBBLE_COLLISION_MAGNITUDE_THRESHOLD)
						{
							_gameplayNoAllocCommands.ActivateJumpingBombOnColliderHitCommand.Execute(collisionVO, bubble);
						}
						break;
				}
			}
		}

		#endregion [INTERFACE] ..........................................................
	}
}
