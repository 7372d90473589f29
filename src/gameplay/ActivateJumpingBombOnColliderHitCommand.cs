/*
 * Activates a jumping-bomb power-up when its bubble hits a collider, passing the collision
 * velocity as the direction and the bomb's grid node, in a one-element array, to the shared
 * power-up activation command.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
	public class ActivateJumpingBombOnColliderHitCommand : BaseNoAllocCommand
	{
		#region [STATE]
		//--------------------------------------------------------
		[Inject] protected GameplayNoAllocCommands	_gameplayNoAllocCommands;

		[Inject] protected IBubblesEngine			_bubblesEngine;

		//
		#endregion [STATE] ..........................................................


		#region [INTERFACE]
		//--------------------------------------------------------
		public void Execute(BubbleCollisionVO collisionVO, BubbleData bubbleWithPowerUp)
		{	
			GridNodeData[] gridNodeData = new GridNodeData[]{ bubbleWithPowerUp.GridNodeData };
			// Unlike the bubble-hit variant, the velocity goes through unchanged, with no forcing
			// of its vertical part.
			_gameplayNoAllocCommands.ActivatePowerUpsCommand.Execute( gridNodeData, collisionVO.collisionVelocity );
		}

		#endregion [INTERFACE] ..........................................................
	}
}
