/*
 * Watches 2D trigger entries and sends bubble or shard data out on the matching signal, chosen by
 * the collider's tag; colliders with other tags are ignored.
 */
using UnityEngine;
using Alsanor.Signals;

namespace fenlevio.gameplay {
    public class LevelBottomBubbleAndShardCollectionSensor : MonoBehaviour {
        public Signal<BubbleData> bubbleTrigger = new Signal<BubbleData>();
        public Signal<ShardData> shardTrigger = new Signal<ShardData>();

        #region Behaviour
        public void OnTriggerEnter2D (Collider2D otherCollider) {
            if (otherCollider.CompareTag(Tags.BUBBLE)) {
                var bubbleBehaviour = otherCollider.GetComponent<BubbleBehaviour>();
                // A behaviour whose data is null is skipped, so listeners never receive null.
                if (bubbleBehaviour.data != null) {
                    bubbleTrigger.Dispatch(bubbleBehaviour.data);
                }
            } else if (otherCollider.CompareTag(Tags.BUBBLE_SHARD)) {
                var shardBehaviour = otherCollider.GetComponent<ShardBehaviour>();
                if (shardBehaviour.data != null) {
                    shardTrigger.Dispatch(shardBehaviour.data);
                }
            }
        }
        #endregion
    }
}
