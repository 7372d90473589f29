/*
 * Snaps a shot bubble onto the grid when it is about to hit a grid bubble of the same color and
 * BubbleDataHelper.ShouldSnap agrees. It returns whether the snap happened, so that the caller can
 * go on to check for explosions.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
	public class SnapAfterPreCollisionCommand : BaseNoAllocCommand
	{
		#region [STATE]
		//--------------------------------------------------------
		[Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		//
		#endregion [STATE] ..........................................................

		//--------------------------------------------------------
		public bool Execute(BubbleData bubble1, BubbleData bubble2)
		{
			bool snapped = false;
			if (bubble1.color == bubble2.color)
			{
				if (BubbleDataHelper.ShouldSnap(bubble1, bubble2))
				{
					snapped				= ResolveShotToGridCollision( bubble1, bubble2 );
				}
			}
			
			return snapped;
		}
		
		private bool ResolveShotToGridCollision(BubbleData bubble1, BubbleData bubble2)
		{
			BubbleData shotBubble		= null;
			BubbleData foundNext		= null;
			
			// Exactly one bubble must be shot and the other in the grid; any other combination of
			// states is not snapped, even when the colors match and ShouldSnap passed.
			if (bubble1.state == BubbleState.Shot && bubble2.state == BubbleState.Grid)
			{
				shotBubble	= bubble1;
				foundNext	= bubble2;
			}
			else if (bubble2.state == BubbleState.Shot && bubble1.state == BubbleState.Grid)
			{
				shotBubble	= bubble2;
				foundNext	= bubble1;
			}

			bool snapped	= false;
			if (shotBubble != null)
			{
				// The shot bubble's node is snapped against the grid bubble's node.
				_gameplayNoAllocCommands.SnapGridNodeCommand.Execute( shotNode:shotBubble.GridNodeData, targetNode:foundNext.GridNodeData );
										
				snapped		= true;
			}

			return snapped;
		}
	}
}
