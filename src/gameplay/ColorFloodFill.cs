/*
 * Flood fill that gathers the same-colour region around the start bubble through adjacent nodes
 * only. It stops at empty nodes, shelled bubbles and closed golems.
 */
namespace fenlevio.gameplay
{
	public class ColorFloodFill : BaseFloodFill
	{
		protected override bool CanInclude(GridNodeData element)
		{
			var bubbleData = element.BubbleData;
			var startingBubbleData = _startElement.BubbleData;

			// If the start node has no bubble, no node is accepted and the result stays empty.
			return bubbleData != null &&
				startingBubbleData != null &&
				bubbleData.color == startingBubbleData.color &&
				bubbleData.GridNodeData.shellData == null &&
				(bubbleData.GridNodeData.golemData == null || bubbleData.GridNodeData.golemData.isOpen);
		}

		protected override bool TravelAlongSegmentedConnection()
		{
			return false;
		}
	}
}
