/*
 * A circle given by center and radius, taken by area queries such as FindGridNodesInArea and
 * MeltBouncersInArea.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
    public struct CircularAreaVO
    {
        public Vector2 center;
        public float radius;
    }
}
