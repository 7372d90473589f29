/*
 * Creates and destroys spiky bubble behaviours under grid node objects. It turns their physics
 * events into two signals that carry the spiky data and the bubble that was touched. Create places
 * the prefab at the node's origin, attaches it, records one safe-side angle per adjacent node,
 * caches those neighbours and hooks the behaviour's two signals. ToggleSpikyState pushes the
 * data's isActive into the behaviour. When spikes turn on, it first reports grid colliders already
 * inside the spike radius.
 */
using UnityEngine;
using fenlevio.foundation;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
    public class SpikyBubbleEngine : BaseHexGridEngine, ISpikyBubbleEngine
    {
        public SpikyBubbleBehaviour prefab;

        private readonly Signal<SpikyBubbleData, BubbleData> _spikesTriggerEnterSignal =
            new Signal<SpikyBubbleData, BubbleData> ();

        public Signal<SpikyBubbleData, BubbleData> SpikesTriggerEnterSignal => _spikesTriggerEnterSignal;

        private readonly Signal<SpikyBubbleData, BubbleData> _spikesTouchedWeakNeighbourSignal =
            new Signal<SpikyBubbleData, BubbleData> ();

        public Signal<SpikyBubbleData, BubbleData> SpikesTouchedWeakNeighbourSignal => _spikesTouchedWeakNeighbourSignal;

        public void Create (SpikyBubbleData data)
        {
            var gridNodeBehaviour = GetBehaviourFromData<GridNodeBehaviour> (data.gridNode);
            var spikyBubbleBehaviour = Instantiate (prefab, gridNodeBehaviour.transform);

            spikyBubbleBehaviour.transform.localPosition = Vector3.zero;

            AttachBehaviourToData (data, spikyBubbleBehaviour);

            spikyBubbleBehaviour.ConnectToGridNode (gridNodeBehaviour);
            // Safe sides are measured after the behaviour sits at the node's local origin, so the
            // angles are taken from the node's centre.
            SetSafeSidesAndCacheNeighbours (data, spikyBubbleBehaviour);
                
            // The lambdas capture data, so every event from this behaviour is reported for this
            // bubble. The behaviour's Destroy removes them.
            spikyBubbleBehaviour.ColliderEventsReporter.triggerEnterSignal.AddListener (otherCollider =>
            {
                ForwardCollisionTrigger (data, otherCollider);
            });

            spikyBubbleBehaviour.SpikesTouchedWeakNeighbourSignal.AddListener (spiked =>
            {
                ForwardSpikedWeakNeighbourTrigger (data, spiked);
            });
        }

        private void SetSafeSidesAndCacheNeighbours (SpikyBubbleData data, SpikyBubbleBehaviour behaviour)
        {
            //Cache adjacent nodes
            foreach (var adjacent in data.gridNode.adjacentNodes)
            {
                var adjacentBehaviour = GetBehaviourFromData<GridNodeBehaviour> (adjacent);

                //Find safe sides
                var relativePosition = adjacentBehaviour.transform.position - behaviour.transform.position;
                // Expressed in the spiky bubble's local frame, matching the same transform used in
                // IsNeighbourOnSpikySide.
                relativePosition = behaviour.transform.InverseTransformDirection (relativePosition);
                // Each adjacent node adds one angle. A neighbour straight to the local right gives
                // 0, and one straight above gives 90. IsNeighbourOnSpikySide treats directions
                // within 60 degrees of these angles as safe.
                var angle = Mathf.Atan2 (relativePosition.y, relativePosition.x) * Mathf.Rad2Deg;

                data.SafeSides.Add (angle);
                behaviour.AddNeighbourBehaviour (adjacentBehaviour);
            }
        }

        public void Destroy (SpikyBubbleData data)
        {
            var behaviour = GetBehaviourFromData<SpikyBubbleBehaviour> (data);
            // The behaviour clears its listeners and references before it is detached. Its game
            // object is then deactivated, not destroyed.
            behaviour.Destroy ();
            DetachDataBehaviour<SpikyBubbleData, SpikyBubbleBehaviour> (data);
            behaviour.DeactivateGameObject ();
        }

        public void ToggleSpikyState (SpikyBubbleData data)
        {
            var behaviour = GetBehaviourFromData<SpikyBubbleBehaviour> (data);

            // If no live behaviour is attached to the data, the toggle is skipped.
            if (behaviour)
            {
                if (data.isActive)
                {
                    // This runs only on activation. Bubbles already resting inside the spike
                    // radius are reported before the visuals update.
                    TriggerRestingOnActivatedSpikesCollisions (data);
                }

                behaviour.UpdateFromData (data);
            }
        }

        private void TriggerRestingOnActivatedSpikesCollisions (SpikyBubbleData data)
        {
            var behaviour = GetBehaviourFromData<SpikyBubbleBehaviour> (data);
            if (behaviour && behaviour.isActiveAndEnabled && data.gridNode.isOnScreen)
            {
                // This finds every collider on the GRID layer within SpikeRadius of the spiky
                // bubble.
                var colliders = Physics2D.OverlapCircleAll (
                    behaviour.transform.position,
                    behaviour.SpikeRadius,
                    LayerMask.GetMask (Layers.GRID)
                    );

                foreach (var collider2D in colliders)
                {
                    ForwardCollisionTrigger (data, collider2D);
                }
            }
        }

        private void ForwardSpikedWeakNeighbourTrigger (SpikyBubbleData data, GridNodeBehaviour spiked)
        {
            SpikesTouchedWeakNeighbourSignal.Dispatch (data, spiked.data.BubbleData);
        }

        private void ForwardCollisionTrigger (SpikyBubbleData spikyBubbleData, Collider2D collider2D)
        {
            if (!collider2D.gameObject.activeInHierarchy || !collider2D.gameObject.activeInHierarchy) return;

            var go = collider2D.gameObject;
            // Only objects tagged as destroyable by spiky bubbles are looked at further, and their
            // BubbleBehaviour is read.
            if (TagsHelper.IsDestroyableBySpikyBubble (go))
            {
                var bubbleBehaviour = go.GetComponent<BubbleBehaviour> ();
                // This excludes the bubble on the spiky bubble's own node, so a spiky bubble never
                // spikes itself.
                var isSelfSpiked = (bubbleBehaviour.data == spikyBubbleData.gridNode.BubbleData);

                // Nothing is dispatched if either side lacks bubble data or the spiky bubble's
                // node is off screen.
                if (spikyBubbleData.gridNode.BubbleData != null &&
                    bubbleBehaviour.data != null &&
                    spikyBubbleData.gridNode.isOnScreen &&
                    !isSelfSpiked)
                {
                    SpikesTriggerEnterSignal.Dispatch (spikyBubbleData, bubbleBehaviour.data);
                }
            }
        }
    }
}
