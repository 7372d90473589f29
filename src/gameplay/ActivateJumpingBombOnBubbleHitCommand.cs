/*
 * Activates a jumping-bomb power-up when a bubble hits the bubble carrying it, aiming the power-up
 * from the shot bubble toward the bomb. The direction is built here and passed to the shared
 * power-up activation command, together with the bomb's grid node wrapped in a one-element array.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
	public class ActivateJumpingBombOnBubbleHitCommand : BaseNoAllocCommand
	{
		#region [STATE]
		//--------------------------------------------------------
		[Inject] protected GameplayNoAllocCommands	_gameplayNoAllocCommands;

		[Inject] protected IBubblesEngine			_bubblesEngine;

		//
		#endregion [STATE] ..........................................................


		#region [INTERFACE]
		//--------------------------------------------------------
		public void Execute(BubbleData shotBubble, BubbleData bubbleWithPowerUp)
		{
			// Stays zero when the shot bubble is already destroyed, because its position is not
			// read in that case.
			Vector2 powerUpDirection = Vector2.zero;
			if(shotBubble.state != BubbleState.Destroyed)
			{
				// Vector from the shot bubble to the bomb bubble; e.g. shot at (0,0) and bomb at
				// (1,-2) gives (1,-2).
				powerUpDirection	= _bubblesEngine.GetBubblePosition( bubbleWithPowerUp ) - _bubblesEngine.GetBubblePosition( shotBubble );
			}
			// The vertical part is forced non-negative, so (1,-2) becomes (1,2).
			powerUpDirection.y		= Mathf.Abs( powerUpDirection.y );
			
			GridNodeData[] gridNodeData = new GridNodeData[]{ bubbleWithPowerUp.GridNodeData };
			_gameplayNoAllocCommands.ActivatePowerUpsCommand.Execute( gridNodeData, powerUpDirection );
		}

		#endregion [INTERFACE] ..........................................................
	}
}
