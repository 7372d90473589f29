/*
 * Describes two circular areas, one for the queued bubble and one for the loaded bubble, each set
 * in the scene as a center transform plus a radius. GetSwapAreaData copies their current world
 * positions and radii into a Data value, and the editor draws both circles as wire spheres while
 * the object is selected.
 */
namespace fenlevio.gameplay {
    using UnityEngine;

    public class BubblesSwapArea : MonoBehaviour
    {
        public Transform queuedBubbleSwapAreaCenter;
        public Transform loadedBubbleSwapAreaCenter;

        public float queuedBubbleSwapAreaRadius;
        public float loadedBubbleSwapAreaRadius;

        public struct Data
        {
            public Vector3 queuedBubbleSwapAreaCenter;
            public Vector3 loadedBubbleSwapAreaCenter;

            public float queuedBubbleSwapAreaRadius;
            public float loadedBubbleSwapAreaRadius;
        }

        public Data GetSwapAreaData()
        {
            // Positions are read at call time, so moving a center later does not change a Data
            // already returned; both center transforms are expected to be assigned here.
            return new Data()
            {
                queuedBubbleSwapAreaCenter = queuedBubbleSwapAreaCenter.position,
                loadedBubbleSwapAreaCenter = loadedBubbleSwapAreaCenter.position,
                queuedBubbleSwapAreaRadius = queuedBubbleSwapAreaRadius,
                loadedBubbleSwapAreaRadius = loadedBubbleSwapAreaRadius
            };
        }

        void OnDrawGizmosSelected()
        {
            if (queuedBubbleSwapAreaCenter != null)
                Gizmos.DrawWireSphere(queuedBubbleSwapAreaCenter.position, queuedBubbleSwapAreaRadius);

            if (loadedBubbleSwapAreaCenter != null)
                Gizmos.DrawWireSphere(loadedBubbleSwapAreaCenter.position, loadedBubbleSwapAreaRadius);
        }
    }
}
