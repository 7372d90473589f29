/*
 * Visual and trigger side of one mine-cart waypoint: it colours its sprite by state and reports
 * bubble hits through the engine.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class MineCartWaypointBehaviour : DataBehaviour<MineCartWaypointData>
    {
        public SpriteRenderer sprite;
        public Collider2D collider;

        [HideInInspector]
        public MineCartObjectiveEngine engine;

        public void UpdateVisuals(MineCartWaypointState state)
        {
            // White means not passed, green is the next target, and light grey is an activated
            // target; passed waypoints are white at 10% alpha.
            switch (state)
            {
                case MineCartWaypointState.NotPassed:
                    sprite.color = Color.white;
                    break;
                case MineCartWaypointState.Next:
                    sprite.color = Color.green;
                    break;
                case MineCartWaypointState.NextActivated:
                    sprite.color = new Color(0.8f, 0.8f, 0.8f);
                    break;
                case MineCartWaypointState.Passed:
                    sprite.color = new Color(1, 1, 1, 0.1f);
                    break;
            }
        }

        void OnTriggerEnter2D(Collider2D otherCollider)
        {
            // Only bubble-tagged colliders count, and engine must already be set, as
            // CreateWaypoints does.
            if(otherCollider.gameObject.CompareTag(Tags.BUBBLE))
            {
                engine.WaypointHitByBubbleSignal.Dispatch(data);
            }
        }
    }
}
