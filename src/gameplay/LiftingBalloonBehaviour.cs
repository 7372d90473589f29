/*
 * Unity component for one pooled lifting balloon. It ties the balloon to a rigidbody with a
 * max-distance joint and a visual rope, pushes it upward every physics step while it is connected
 * and dynamic, and clamps it at the level height. Setup resets visuals, colliders and body type
 * for reuse, and three methods switch between not simulated, static and dynamic physics. The
 * destroy path tweens the balloon, plays an explosion and returns the instance to the pool.
 */
using System.Collections;
using DG.Tweening;
using fenlevio.foundation;
using fenlevio.application;
using UnityEngine;

namespace fenlevio.gameplay
{
    public class LiftingBalloonBehaviour : DataBehaviour<LiftingBalloonData>, ICullableBehaviour
    {
        [Header("Set in prefab")]
        public Rigidbody2D            rigidbody2DHere;
        public VerletRope             rope;
        public ParticleSystem         explosionParticleSystem;
        public SpriteRenderer         balloonSprite;
        public Collider2D             collider2d;
        public Collider2D             trigger;

        private DistanceJoint2D       _joint;
        /// <summary>
        /// Half a unit from the centre: the joint and rope attach this far below it, and the lift
        /// force is applied this far above it.
        /// </summary>
        private const float           OFFSET_FROM_CENTER = 0.5f;
        private float                 _levelHeight;
        private bool _isConnected;

        /// <summary>
        /// Size of the upward force applied each fixed step while the balloon is connected and
        /// dynamic.
        /// </summary>
        public float force = 25;

        public void Setup()
        {
            // Restores the colour and colliders that DestroyRoutine changed, since pooled balloons
            // are reused.
            balloonSprite.color                  = Color.white;
            collider2d.enabled                  = true;
            trigger.enabled                     = true;
            // Starts kinematic, so FixedUpdate applies no force until SetFullSimulated makes the
            // body dynamic.
            rigidbody2DHere.bodyType = RigidbodyType2D.Kinematic;
        }

        public void ConnectTo(Rigidbody2D rigidBody)
        {
            // Each call adds a fresh joint that Disconnect destroys, so ConnectTo and Disconnect
            // are meant to alternate.
            _joint = gameObject.AddComponent<DistanceJoint2D>();

            _joint.anchor = Vector2.down * OFFSET_FROM_CENTER;
            _joint.connectedBody = rigidBody;
            _joint.enableCollision = true;
            // The joint only limits the maximum distance, so the balloon can drift closer to the
            // connected body but never farther away.
            _joint.maxDistanceOnly = true;
            _joint.AutoAdjustDistance();

            rope.origin = rigidBody;
            rope.targetOffset = Vector2.down * OFFSET_FROM_CENTER;
            // The rope is 90% of the adjusted joint distance; a distance of 2 gives a rope length
            // of 1.8.
            rope.length = _joint.distance * 0.9f;
            rope.gameObject.SetActive(true);
            _isConnected = true;
        }

        /// <summary>
        /// The rope object is only hidden, so a pooled balloon that is connected again reuses its
        /// rope.
        /// </summary>
        public void Disconnect()
        {
            // Only hides the rope; it is reused by the next ConnectTo.
            rope.gameObject.SetActive(false);
            // Unity destroys the joint at the end of the frame, but _isConnected is cleared now,
            // so FixedUpdate stops pushing at once.
            Destroy(_joint);
            _isConnected = false;
        }

        public void PlayDestroyAnimationAndRemoveFromPool(LiftingBalloonPool liftingBalloonPool)
        {
            StartCoroutine(DestroyRoutine(liftingBalloonPool));
        }

        public void SetLevelHeight(float levelHeight)
        {
            _levelHeight = levelHeight;
        }

        void FixedUpdate()
        {
            // Kinematic and static bodies get no force, even while connected.
            if (_isConnected && rigidbody2DHere.bodyType == RigidbodyType2D.Dynamic)
            {
                var localCenter = Vector2.up * OFFSET_FROM_CENTER;
                var worldCenter = (Vector2)transform.TransformPoint(localCenter);
                // The force acts above the centre while the joint pulls from below it, so the
                // balloon tends to hang upright.
                rigidbody2DHere.AddForceAtPosition(Vector2.up * force, worldCenter, ForceMode2D.Force);

                var position = transform.position;
                // Clamps at the level height; with level height 20, a balloon at y 20.3 is moved
                // back to 20.
                if (position.y > _levelHeight)
                {
                    position.y = _levelHeight;
                    rigidbody2DHere.MovePosition(position);
                }
            }
        }

        private IEnumerator DestroyRoutine(LiftingBalloonPool liftingBalloonPool)
        {
            // Colliders are switched off first, so a popping balloon no longer collides or
            // triggers during the animation.
            collider2d.enabled = false;
            trigger.enabled = false;
            // Scales up to 1.5 and tints the sprite over 0.1 s together, then waits for the
            // sequence to complete.
            yield return TweenFactory.GameplaySequence().
                                      Insert(0, transform.DOScale(1.5f, 0.1f).SetEase(Ease.OutSine)).
                                      Insert(0, balloonSprite.DOColor(new Color(1,1,0), 0.1f)).
                                      SetRecyclable().
                                      SetAutoKill().
                                      WaitForCompletion();

            // The sprite is hidden while the explosion plays, and the instance returns to the pool
            // only after the particles have finished.
            balloonSprite.color = Color.clear;
            explosionParticleSystem.Play(true);

            yield return new WaitForParticleSystem(explosionParticleSystem, true);
            liftingBalloonPool.Despawn(this);
        }

        public void SetNotSimulated()
        {
            // Switches this body out of the physics simulation entirely.
            rigidbody2DHere.simulated = false;
        }

        public void SetStaticSimulated()
        {
            rigidbody2DHere.simulated = true;
            rigidbody2DHere.bodyType = RigidbodyType2D.Static;
        }

        public void SetFullSimulated()
        {
            rigidbody2DHere.simulated = true;
            rigidbody2DHere.bodyType = RigidbodyType2D.Dynamic;
        }
    }
}
