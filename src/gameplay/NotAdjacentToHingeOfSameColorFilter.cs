/*
 * Adjacency check that matches a neighbouring node holding a hinged bubble of the same color as
 * the given bubble; empty nodes and unhinged neighbours never match.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
    public class NotAdjacentToHingeOfSameColorFilter : BaseNotAdjacentFilter
    {
        protected override bool GetFilterCheck(GridNodeData adjacentNode, BubbleData bubbleData)
        {
            return adjacentNode.BubbleData != null
                   && adjacentNode.BubbleData.hinge != null
                   && adjacentNode.BubbleData.color == bubbleData.color;
        }
    }
}
