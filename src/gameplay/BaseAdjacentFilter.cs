/*
 * Base for filters that test a bubble's direct neighbors: Predicate walks the adjacent nodes of
 * the bubble's grid node and passes as soon as the subclass's GetFilterCheck accepts one of them.
 */
using fenlevio.application;

namespace fenlevio.gameplay
{
  public abstract class BaseAdjacentFilter :
    BaseFilter<BubbleData>
  {
    protected override bool Predicate(BubbleData bubbleData)
    {
      var isFilterCheckMatching = false;
      var gridNodeDatas = bubbleData.GridNodeData.adjacentNodes;
      foreach (GridNodeData adjacentNode in gridNodeDatas)
      {
        if (GetFilterCheck(adjacentNode, bubbleData))
        {
          isFilterCheckMatching = true;
          break;
        }
      }

      // With no adjacent nodes the flag stays false, so the bubble fails.
      return isFilterCheckMatching;
    }

    protected abstract bool GetFilterCheck(GridNodeData adjacentNode,
                                           BubbleData bubbleData);
  }
}
