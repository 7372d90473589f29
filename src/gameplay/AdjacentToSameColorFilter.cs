/*
 * Passes a bubble when at least one adjacent node holds a bubble of the same color; empty
 * neighbors never match.
 */
using fenlevio.application;

namespace fenlevio.gameplay
{
  public class AdjacentToSameColorFilter : BaseAdjacentFilter
  {
    protected override bool GetFilterCheck(GridNodeData adjacentNode, BubbleData bubbleData)
    {
      return adjacentNode.BubbleData != null && adjacentNode.BubbleData.color == bubbleData.color;
    }
  }
}
