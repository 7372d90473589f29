/*
 * Scene component of an objective collectible. Its adjacent-node scan radius is its collider
 * radius times 1.5, so a radius of 0.4 gives a scan radius of 0.6.
 */
using UnityEngine;

using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class ObjectiveCollectibleBehaviour : DataBehaviour<ObjectiveCollectibleData>, IAdjacentNodeScanner
    {
        public CircleCollider2D circleCollider;
        public GridNodeBehaviour gridNodeBehaviour;

        public float GetAdjacentNodeScanRadius()
        {
            return GetCollisionRadius() * 1.5f;
        }

        public float GetCollisionRadius()
        {
            return circleCollider.radius;
        }
    }
}
