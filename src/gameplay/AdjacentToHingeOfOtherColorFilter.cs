/*
 * Adjacency check that matches a neighbouring node holding a hinged bubble of a different color
 * from the given bubble; empty nodes and unhinged neighbours never match.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
    public class AdjacentToHingeOfOtherColorFilter : BaseAdjacentFilter
    {
        protected override bool GetFilterCheck(GridNodeData adjacentNode, BubbleData bubbleData)
        {
            return adjacentNode.BubbleData != null
                   && adjacentNode.BubbleData.hinge != null
                   && adjacentNode.BubbleData.color != bubbleData.color;
        }
    }
}
