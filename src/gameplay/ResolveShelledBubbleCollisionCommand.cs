/*
 * Opens the shell on either node of a colliding pair. Each node is checked separately, and each
 * shell found is sent as its own single-item batch to the shell-removal command.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.gameplay
{
	public class ResolveShelledBubbleCollisionCommand : BaseNoAllocCommand
	{
		#region [STATE]
		//--------------------------------------------------------
		[Inject] protected GameplayNoAllocCommands	_gameplayNoAllocCommands;

		//
		#endregion [STATE] ..........................................................


		#region [INTERFACE]
		//--------------------------------------------------------
		public void Execute(GridNodeData gridNode1, GridNodeData gridNode2)
		{
			// If both nodes are shelled, two separate removal batches run, each with its own
			// camera shake and sound.
			ResolveCollision( gridNode1 );
			ResolveCollision( gridNode2 );
		}
		private void ResolveCollision(GridNodeData checkForShellGridNode)
		{
			ShelledBubbleData shelledBubble		= checkForShellGridNode.shellData;

			if (shelledBubble != null)
			{
				_gameplayNoAllocCommands.RemoveShelledBubbleCommand.Execute( new List<ShelledBubbleData>(){shelledBubble} );
			}
		}

		#endregion [INTERFACE] ..........................................................
	}
}
