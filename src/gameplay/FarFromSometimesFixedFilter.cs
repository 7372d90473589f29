/*
 * Keeps every sometimes-fixed bubble, and keeps any other bubble only if none of its neighbors is
 * sometimes-fixed.
 */
using fenlevio.application;

namespace fenlevio.gameplay
{
  public class FarFromSometimesFixedFilter : BaseFilter<BubbleData>
  {
    protected override bool Predicate(BubbleData bubbleData)
    {
      bool isRestrictedByCloseNeighbor = false;
      // Neighbors are inspected only for bubbles that are not sometimes-fixed themselves.
      if (!bubbleData.IsSometimesFixed) {
        var adjacentNodes = bubbleData.GridNodeData.adjacentNodes;
        foreach (var node in adjacentNodes) {
          if (node.BubbleData != null && node.BubbleData.IsSometimesFixed) {
            isRestrictedByCloseNeighbor = true;
            break;
          }
        }
      }
      return !isRestrictedByCloseNeighbor;
    }
  }
}
