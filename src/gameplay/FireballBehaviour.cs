/*
 * Launches a fireball along an angle and keeps its trail and ball sprite aligned with its velocity
 * for a fixed flight time. It then signals the explosion and plays out the particle effects.
 * Launch returns the coroutine, so a caller can yield on it to wait until every particle system
 * has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Coroutines;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class FireballBehaviour : MonoBehaviour
    {
        public readonly Signal<FireballBehaviour> fireballExplosionSignal = new Signal<FireballBehaviour>();

        private const float FLY_TIME = 3f;

        public ParticleSystem ballParticleSystem;
        public ParticleSystem trailParticleSystem;
        public ParticleSystem explosionParticleSystem;
        public Transform ballRotationContainer;
        public Rigidbody2D rigidBody2d;
        public CircleCollider2D phyiscsCollider2d;
        public CircleCollider2D triggerCollider2d;
        public ColliderEventsReporter colliderEventsReporter;
        public MaintainSpeedBehaviour maintainSpeedBehaviour;

        public Coroutine Launch(float angle)
        {
            return StartCoroutine(FireballRoutine(angle));
        }

        private IEnumerator FireballRoutine(float angle)
        {
            phyiscsCollider2d.enabled = true;
            triggerCollider2d.enabled = true;

            maintainSpeedBehaviour.Invalidate();

            // The angle is in degrees, measured counter-clockwise from straight up: 0 gives (0, 1)
            // and 90 gives (-1, 0).
            Vector2 direction = new Vector2(-Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad));
            rigidBody2d.AddForce(350 * direction, ForceMode2D.Impulse);

            bool isFlying = true;
            float time = 0;

            ballParticleSystem.Play();
            trailParticleSystem.Play();

            while (isFlying)
            {
                Vector2 right = Vector2.right;
                Vector2 dir = rigidBody2d.velocity.normalized;
                // The signed angle from the velocity to +x; a fireball flying straight up (90°)
                // gives -90, which becomes the trail particles' start rotation.
                float deltaAngle = Mathf.DeltaAngle(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg, Mathf.Atan2(right.y, right.x) * Mathf.Rad2Deg);
                var main = trailParticleSystem.main;
                main.startRotation = deltaAngle * Mathf.Deg2Rad;
                ballRotationContainer.right = dir;
                // Resets the root rotation each frame so that only the container turns with the
                // velocity.
                transform.rotation = Quaternion.identity;

                time += Time.deltaTime;

                // The loop yields once per frame until FLY_TIME seconds have accumulated.
                if (time >= FLY_TIME)
                {
                    isFlying = false;
                }

                yield return true;
            }

            maintainSpeedBehaviour.Stop();

            // Listeners are notified while both colliders are still enabled.
            fireballExplosionSignal.Dispatch(this);


            phyiscsCollider2d.enabled = false;
            triggerCollider2d.enabled = false;

            ballParticleSystem.Stop();
            trailParticleSystem.Stop();
            explosionParticleSystem.Play();

            // Waits for each system in turn, so the routine ends only after all three are done.
            yield return new WaitForParticleSystem(ballParticleSystem);
            yield return new WaitForParticleSystem(trailParticleSystem);
            yield return new WaitForParticleSystem(explosionParticleSystem);
        }

    }

}
