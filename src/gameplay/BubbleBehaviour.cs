/*
 * Scene component for one bubble that turns Unity physics callbacks into BubblesEngine signals. It
 * also exposes the switches that GameElementPhysicsSetupHelper flips when a bubble is shot, placed
 * in the grid or dropped. Contact with another bubble is seen twice: first through a separate
 * pre-collision trigger object, reported to HandleTriggerEnter, then through the solid collider in
 * OnCollisionEnter2D. Signals are sent only once data is assigned, and bubble-to-bubble signals
 * only while this bubble's grid node is on screen. The three Set...Simulated methods pick a
 * culling level for the grid node and the appearance together.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using UnityEngine;

namespace fenlevio.gameplay
{
    [SelectionBase]
    public class BubbleBehaviour : DataBehaviour<BubbleData>, IAdjacentNodeScanner, ICullableBehaviour
    {
        public BubbleAppearanceBehaviour appearance;

        public Rigidbody2D rigidbody2DHere;

        public CircleCollider2D collisionCollider;

        public ColliderEventsReporter preCollisionEventsReporter;

        public MaintainSpeedBehaviour maintainSpeedBehavior;

        public GridNodeBehaviour gridNodeBehaviour;

        [HideInInspector]
        public BubblesEngine bubblesEngine;

        public ColorSequencerIndicatorBehaviour colorSequencerIndicator;
        public List<ColorSequencerTransitionEffectBehaviour> colorSequencerTransitions =
            new List<ColorSequencerTransitionEffectBehaviour>();


        void Awake()
        {
            // The pre-collision trigger lives on the reporter's own object, so its enter events
            // arrive through this signal rather than through OnTriggerEnter2D below.
            preCollisionEventsReporter.triggerEnterSignal.AddListener(HandleTriggerEnter);
        }

        public void SetupAppearance(BubbleColor color)
        {
            appearance.Setup(color);
        }

        public void SetLayer(string layerName)
        {
            var layer = LayerMask.NameToLayer(layerName);
            gameObject.layer = layer;
            // The reporter object gets the same layer, so the pre-collision trigger follows the
            // same layer collision rules as the body.
            preCollisionEventsReporter.gameObject.layer = layer;
        }

        public float GetCollisionRadius()
        {
            return collisionCollider.radius;
        }

        public void ConfigureForGrid(bool isLastShotBubble)
        {
            GameElementPhysicsSetupHelper.ConfigureForGrid(this, isLastShotBubble);
        }

        public float GetPreCollisionRadius()
        {
            // Radius of the reporter's own CircleCollider2D, which is separate from the solid
            // collision radius.
            return preCollisionEventsReporter.GetComponent<CircleCollider2D>().radius;
        }

        public void Explode()
        {
        }

        public void Drop()
        {
            // Only the root object's layer changes here. Gravity, speed keeping and the
            // pre-collision trigger are set by GameElementPhysicsSetupHelper.ConfigureForDrop.
            gameObject.layer = LayerMask.NameToLayer(Layers.BUBBLES_FALLING);
        }

        public void SetMaintainSpeed(bool isEnabled)
        {
            maintainSpeedBehavior.enabled = isEnabled;
        }

        public void SetEnablePreCollision(bool isEnabled)
        {
            // Deactivating the reporter's object stops its trigger events, so HandleTriggerEnter
            // no longer fires.
            preCollisionEventsReporter.gameObject.SetActive(isEnabled);
        }

        public float GetAdjacentNodeScanRadius()
        {
            return GetPreCollisionRadius();
        }

        void HandleTriggerEnter(Collider2D otherCollider)
        {
            if (otherCollider.CompareTag(Tags.BUBBLE))
            {
                var collidedBubble = otherCollider.GetComponent<BubbleBehaviour>();

                // Nothing is dispatched until both bubbles carry data and this bubble's node is on
                // screen.
                if (data != null && collidedBubble.data != null)
                {
                    if (data.GridNodeData.isOnScreen)
                    {
                        bubblesEngine.BubbleBubblePreCollidesSignal.Dispatch(data, collidedBubble.data);
                    }
                }
            }
        }

        protected void OnCollisionEnter2D(Collision2D collision)
        {
            // Collisions involving an object that is already inactive in the hierarchy are
            // ignored.
            if (!collision.gameObject.activeInHierarchy || !gameObject.activeInHierarchy)
            {
                return;
            }
            
            var collidedGameObject = collision.gameObject;

            if (collidedGameObject.CompareTag(Tags.BUBBLE))
            {
                var collidedBubble = collidedGameObject.GetComponent<BubbleBehaviour>();

                if (data != null && collidedBubble.data != null)
                {
                    if (data.GridNodeData.isOnScreen)
                    {
                        // Both bubbles' data is passed on, together with only the first contact
                        // point.
                        bubblesEngine.BubbleBubbleCollidesSignal.Dispatch(new BubblesEngine.BubbleBubbleCollisionVO() {
                            bubble1 = data,
                            bubble2 = collidedBubble.data,
                            contact = collision.contacts[0]
                        }); 
                    }
                }
            }
            else
            {
                // Non-bubble obstacles are classified by tag, and any other tag stays Generic.
                var colliderType = ColliderType.Generic;
                if (collidedGameObject.CompareTag(Tags.IRON_BUBBLE))
                {
                    colliderType = ColliderType.Metal;    
                }else if (collidedGameObject.CompareTag(Tags.SLIDING_BOUNCER))
                {
                    colliderType = ColliderType.SlidingBouncer;
                }
            
                // Unlike bubble contacts, obstacle contacts need only this bubble's data. They are
                // sent whether or not its node is on screen.
                var bubbleCollisionVO = new BubbleCollisionVO(colliderType, collision.relativeVelocity);

                if (data != null)
                {
                    bubblesEngine.BubbleObstacleCollidesSignal.Dispatch(data, bubbleCollisionVO);
                }   
            }
            
        }

        protected void OnTriggerEnter2D(Collider2D collision)
        {
            if (!collision.gameObject.activeInHierarchy || !gameObject.activeInHierarchy)
            {
                return;
            }
            
            var collidedGameObject = collision.gameObject;

            // Lifting balloons react only to a bubble in the Shot state. The balloon is reached
            // through the collider object's liftingBalloon reference.
            var isBubbleShot = data != null && data.state == BubbleState.Shot;

            if (isBubbleShot && collidedGameObject.CompareTag(Tags.LIFTING_BALLOON))
            {
                var colliderBehaviour = collidedGameObject.GetComponent<LiftingBalloonColliderBehaviour>();
                var liftingBalloon = colliderBehaviour.liftingBalloon;
                if (liftingBalloon.data != null)
                {
                    bubblesEngine.BubbleLiftingBalloonCollisionSignal.Dispatch(data, liftingBalloon.data);
                }
            }
        }

        public void HideAppearance()
        {
            // Only the visual child is hidden; the colliders and physics keep running.
            appearance.gameObject.SetActive(false);
        }

        public void ShowAppearance()
        {
            appearance.gameObject.SetActive(true);
        }

        public void SetNotSimulated()
        {
            gridNodeBehaviour.SetNotSimulated();
            // The appearance is culled in both the not-simulated and static states, and only full
            // simulation shows it.
            appearance.SetAppearanceIsCulled(true);
        }

        public void SetStaticSimulated()
        {
            gridNodeBehaviour.SetStaticSimulated();
            appearance.SetAppearanceIsCulled(true);
        }

        public void SetFullSimulated()
        {
            gridNodeBehaviour.SetFullSimulated();
            appearance.SetAppearanceIsCulled(false);
        }
    }
}
