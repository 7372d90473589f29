/*
 * Finds the neighbours of a node that are already flagged as dropped, leaves out one given node,
 * and explodes the rest as intersecting on snap to grid. Nothing happens if none remain.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class RemoveIntersectingSingleGridNodesCommand : BaseNoAllocCommand
	{
		[Inject]
		protected IGridNodeEngine _gridNodeEngine;

		[Inject]
		protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		public void Execute (GridNodeData gridNode, GridNodeData ignoredNode)
		{
			List<GridNodeData> surroundingNodes = _gridNodeEngine.GetSurroundingNodes (gridNode, false);
			List<GridNodeData> intersectingNodes = surroundingNodes.FindAll(g => g.isDropped);

			// Remove takes out only the first match of the ignored node.
			if (intersectingNodes.Contains(ignoredNode))
			{
				intersectingNodes.Remove(ignoredNode);
			}


			if (intersectingNodes.Count > 0) {
				_gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(new ExplodeGridNodesEffectData (intersectingNodes, GridNodesExplosionReason.IntersectionOnSnapToGrid));
			}
		}
	}
}
