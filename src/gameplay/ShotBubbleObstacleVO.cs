/*
 * Describes a shot bubble hitting an obstacle: which kind of obstacle it was and the velocity at
 * the collision.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
    public struct ShotBubbleObstacleVO
    {
        public ShotBubbleObstacleType type;
        public Vector2 collisionVelocity;

        public ShotBubbleObstacleVO(ShotBubbleObstacleType type, Vector2 collisionVelocity)
        {
            this.type = type;
            this.collisionVelocity = collisionVelocity;
        }
    }
}
