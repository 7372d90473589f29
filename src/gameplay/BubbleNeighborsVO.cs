/*
 * Pairs a bubble with a list of grid nodes as its neighbors; the list is null until assigned.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay
{
    public struct BubbleNeighborsVO
    {
        public BubbleData bubble;
        public List<GridNodeData> neighbors;
    }
}
