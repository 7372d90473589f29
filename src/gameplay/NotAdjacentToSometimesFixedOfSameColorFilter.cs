/*
 * Passes a bubble only when no adjacent node holds a sometimes-fixed bubble of the same color;
 * neighbors that are empty or of another color never block it.
 */
using fenlevio.application;

namespace fenlevio.gameplay
{
  public class NotAdjacentToSometimesFixedOfSameColorFilter : BaseNotAdjacentFilter
  {
    protected override bool GetFilterCheck(GridNodeData adjacentNode,
                                           BubbleData bubbleData)
    {
      return adjacentNode.BubbleData != null && adjacentNode.BubbleData.IsSometimesFixed &&
             adjacentNode.BubbleData.color == bubbleData.color;
    }
  }
}
