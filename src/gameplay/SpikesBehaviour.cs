/*
 * Forwards 2D collisions with the spikes to SpikesEngine. Grid-connectable objects go to
 * HandleGridNodeCollision and lifting balloons go to HandleLiftingBalloonCollision, each only when
 * its behaviour already holds data.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay {
    public class SpikesBehaviour : DataBehaviour<SpikesData> {
        [HideInInspector]
        public SpikesEngine spikesEngine;

        public SpriteRenderer spriteRenderer;

        public void OnCollisionEnter2D(Collision2D collision) {
            // `activeInHierarchy` is used to verify whether the **GameObject** is being destroyed.
            if (!collision.gameObject.activeInHierarchy || !gameObject.activeInHierarchy) {
                return;
            }

            // Grid-connectable objects are checked first, so an object that is both
            // grid-connectable and tagged as a lifting balloon is handled as a grid node.
            if (TagsHelper.IsConnectableToGrid(collision.gameObject)) {
                GridNodeBehaviour gridNodeBehaviour = collision.gameObject.GetComponent<GridNodeBehaviour>();
                if (gridNodeBehaviour.data != null) {
                    spikesEngine.HandleGridNodeCollision(gridNodeBehaviour.data);
                }
            }
            else if (collision.gameObject.CompareTag(Tags.LIFTING_BALLOON)) {
                LiftingBalloonBehaviour liftingBalloonBehaviour = collision.gameObject.GetComponent<LiftingBalloonBehaviour>();
                if (liftingBalloonBehaviour.data != null) {
                    spikesEngine.HandleLiftingBalloonCollision(liftingBalloonBehaviour.data);
                }
            }
        }
    }
}
