/*
 * Depth-first flood fill over grid nodes: FillFrom clears the caller's set, stores the start node
 * and recurses into adjacent nodes, and into connected nodes when the subclass allows it. Only
 * nodes that the subclass's CanInclude accepts are added. The set serves as both the visited list
 * and the result.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay
{
	public abstract class BaseFloodFill
	{
		protected GridNodeData _startElement;

		protected abstract bool TravelAlongSegmentedConnection();
		protected abstract bool CanInclude(GridNodeData element);

		public void FillFrom(GridNodeData startBubble, HashSet<GridNodeData> floodFill)
		{
			floodFill.Clear();

			_startElement = startBubble;
			FloodFillRecursively(_startElement, floodFill);
		}

		protected void FloodFillRecursively(GridNodeData currentElement, HashSet<GridNodeData> floodFill)
		{
			// Checking membership first stops the recursion from cycling between nodes that
			// neighbour each other.
			if (floodFill.Contains(currentElement) || !CanInclude(currentElement))
			{
				return;
			}

			floodFill.Add(currentElement);

			var adjacent = currentElement.adjacentNodes;
			for (var index = 0; index < adjacent.Count; index++)
			{
				FloodFillRecursively(adjacent[index], floodFill);
			}

			if (TravelAlongSegmentedConnection())
			{
				var connections = currentElement.connectedNodes;
				for (var index = 0; index < connections.Count; index++)
				{
					FloodFillRecursively(connections[index], floodFill);
				}
			}
		}
	}
}
