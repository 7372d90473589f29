/*
 * Passes a bubble only when none of its adjacent nodes holds a bubble carrying a power-up; empty
 * neighbors never block it.
 */
using fenlevio.application;

namespace fenlevio.gameplay {
  public class NotAdjacentToPowerUpFilter : BaseNotAdjacentFilter {
	    protected override bool GetFilterCheck(GridNodeData adjacentNode,
	                                           BubbleData bubbleData)
    {
      return adjacentNode.BubbleData != null && adjacentNode.BubbleData.powerUp != null;
    }
  }
}
