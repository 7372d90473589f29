/*
 * Keeps bubbles that do not sit next to a hinged bubble.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
    public class FarFromHingesFilter : BaseSpawnPowerUpFilter
    {
        protected override bool Filter(BubbleData bubbleData)
        {
            bool adjacentToHinge = false;

            // A bubble that carries a hinge itself skips the neighbour scan and is kept, since
            // adjacentToHinge stays false.
            if (bubbleData.hinge == null)
            {
                foreach (GridNodeData adjacentNode in bubbleData.GridNodeData.adjacentNodes)
                {
                    if (adjacentNode.BubbleData != null
                        && adjacentNode.BubbleData.hinge != null)
                    {
                        adjacentToHinge = true;
                        // One hinged neighbour is enough to reject the bubble.
                        break;
                    }
                }
            }

            return !adjacentToHinge;
        }
    }
}
