/*
 * Attaches a falling bubble to the grid when it touches a grid bubble of the same color, by asking
 * the connection command to link the falling bubble's node at the contact point.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
	public class AttachBubbleToGridIfFallingCommand : BaseNoAllocCommand
	{
		#region [STATE]
		//--------------------------------------------------------
		[Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		//
		#endregion [STATE] ..........................................................

		#region [CONFIG]
		private const float SCAN_NEIGHBORS_BIGGER_RADIUS_COEFFICIENT	= 1.1f;

		#endregion [CONFIG]

		public void Execute(BubbleData bubble1, BubbleData bubble2, ContactPoint2D contact)
		{
			// Bubbles of different colors never attach here; their collision is left to the other
			// handlers.
			if( bubble1.color == bubble2.color )
			{
				ResolveFallingToGridCollision( bubble1, bubble2, contact );
			}
		}

		private void ResolveFallingToGridCollision (BubbleData bubble1, BubbleData bubble2, ContactPoint2D contact)
		{
			BubbleData fallingBubble = null;
			
			// Exactly one bubble must be falling and the other in the grid; two falling or two
			// grid bubbles leave fallingBubble null, and nothing happens.
			if (bubble1.state == BubbleState.Falling && bubble2.state == BubbleState.Grid)
			{
				fallingBubble = bubble1;
			}
			else if (bubble2.state == BubbleState.Falling && bubble1.state == BubbleState.Grid)
			{
				fallingBubble = bubble2;
			}
			
			if (fallingBubble != null)
			{
				GridNodeData fallingNode = fallingBubble.GridNodeData;
				// Passes 1.1 as the scan radius coefficient, where SnapGridNodeCommand passes 1.
				_gameplayNoAllocCommands.CreateConnectionsCommand.Execute( fallingNode, contact, SCAN_NEIGHBORS_BIGGER_RADIUS_COEFFICIENT );
			}
		}
	}
}
