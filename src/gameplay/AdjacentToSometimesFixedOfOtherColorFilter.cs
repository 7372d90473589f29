/*
 * Passes a bubble when some adjacent node holds a sometimes-fixed bubble whose color differs from
 * its own; empty neighbors and same-colored sometimes-fixed neighbors do not count.
 */
using fenlevio.application;

namespace fenlevio.gameplay
{
  public class AdjacentToSometimesFixedOfOtherColorFilter : BaseAdjacentFilter
  {
    protected override bool GetFilterCheck(GridNodeData adjacentNode,
                                           BubbleData bubbleData)
    {
      return adjacentNode.BubbleData != null && adjacentNode.BubbleData.IsSometimesFixed &&
             adjacentNode.BubbleData.color != bubbleData.color;
    }
  }
}
