/*
 * Pairs a neighbouring grid node with an array of distance joints.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
    public class NeighborConnection
    {
        public GridNodeBehaviour neighbor;
        public DistanceJoint2D[] joints;
    }
}
