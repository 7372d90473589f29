/*
 * Launches pooled fireball projectiles and turns their trigger contacts into typed signals.
 * LaunchFireball starts one coroutine per shot. That coroutine spawns a FireballBehaviour,
 * subscribes this engine's handlers to its trigger and explosion signals, and disables physical
 * collision against the grid nodes, hinges and breakable bouncers present at that moment. It then
 * waits for the fireball's Launch routine, and afterwards unsubscribes the handlers and returns
 * the fireball to the pool. Trigger contacts are dispatched as grid node, lifting balloon or
 * breakable bouncer data, and explosions as a world position.
 */
using System.Collections;
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class FireballProjectileEngine : BaseEngine, IFireballProjectileEngine
    {
        public FireballBehaviourPool fireballBehaviourPool;

        /// <summary>
        /// The four signals are created here so listeners can subscribe before any fireball is
        /// launched.
        /// </summary>
        public FireballProjectileEngine()
        {
            FireballIsExploding = new Signal<Vector2>();
            FireballTouchedGridNode = new Signal<GridNodeData>();
            FireballTouchedLiftingBalloon = new Signal<LiftingBalloonData>();
            FireballTouchedBreakableBouncer = new Signal<BreakableBouncerData>();
        }

        public void LaunchFireball(Vector2 startPosition, float angle)
        {
            // Each call runs its own coroutine on this engine, so several fireballs can be in
            // flight at once; they share the same handlers and signals.
            StartCoroutine(FireballRoutine(startPosition, angle));
        }

        public Signal<Vector2> FireballIsExploding { get; private set; }

        public Signal<GridNodeData> FireballTouchedGridNode { get; private set; }

        public Signal<LiftingBalloonData> FireballTouchedLiftingBalloon { get; private set; }

        public Signal<BreakableBouncerData> FireballTouchedBreakableBouncer { get; private set; }

        private IEnumerator FireballRoutine(Vector2 startPosition, float angle)
        {
            var fireballBehaviour = fireballBehaviourPool.Spawn(transform);
            fireballBehaviour.colliderEventsReporter.triggerEnterSignal.AddListener(HandleFireballTriggerEnter);
            fireballBehaviour.fireballExplosionSignal.AddListener(HandleFireballExplosion);


            // Collisions are ignored only for objects found at this point; the same scan repeats
            // for hinges and breakable bouncers below.
            var allGridNodes = FindObjectsOfType<GridNodeBehaviour>();
            for (int i = 0; i < allGridNodes.Length; i++)
            {
                var current = allGridNodes[i];
                Physics2D.IgnoreCollision(fireballBehaviour.GetComponent<Collider2D>(),
                    current.GetComponent<Collider2D>());
            }

            var allHinges = FindObjectsOfType<HingeBehaviour>();
            for (int i = 0; i < allHinges.Length; i++)
            {
                var current = allHinges[i];
                Physics2D.IgnoreCollision(fireballBehaviour.GetComponent<Collider2D>(),
                    current.GetComponent<Collider2D>());
            }

            var breakableBouncers = FindObjectsOfType<BreakableBouncerBehaviour>();
            for (int i = 0; i < breakableBouncers.Length; i++)
            {
                var current = breakableBouncers[i];
                Physics2D.IgnoreCollision(fireballBehaviour.GetComponent<Collider2D>(),
                    current.GetComponent<Collider2D>());
            }

            fireballBehaviour.transform.position = startPosition;
            // Waits for the fireball's Launch routine to complete before cleaning up.
            yield return fireballBehaviour.Launch(angle);
            // Listeners are removed before despawning because a pooled instance can be spawned
            // again, and the next launch would then add them a second time, dispatching each
            // contact twice.
            fireballBehaviour.colliderEventsReporter.triggerEnterSignal.RemoveListener(HandleFireballTriggerEnter);
            fireballBehaviour.fireballExplosionSignal.RemoveListener(HandleFireballExplosion);
            fireballBehaviourPool.Despawn(fireballBehaviour);
        }

        private void HandleFireballTriggerEnter(Collider2D collider2d)
        {
            var go = collider2d.gameObject;
            // Contacts with inactive objects are ignored. Grid-connectable objects are checked
            // first, then the lifting balloon tag, then the breakable bouncer tag; only the first
            // matching branch dispatches.
            if (go.activeInHierarchy)
            {
                if (TagsHelper.IsConnectableToGrid(go))
                {
                    var gridNodeBehaviour = go.GetComponent<GridNodeBehaviour>();
                    var gridNode = gridNodeBehaviour.data;
                    if (gridNode != null) // Sanity check. 
                    {
                        FireballTouchedGridNode.Dispatch(gridNode);
                    }
                }
                else if (go.CompareTag(Tags.LIFTING_BALLOON))
                {
                    // The collider sits on an object whose LiftingBalloonColliderBehaviour links
                    // to the balloon behaviour that holds the data.
                    var liftingBalloonColliderBehaviour = go.GetComponent<LiftingBalloonColliderBehaviour>();
                    if (liftingBalloonColliderBehaviour)
                    {
                        var liftingBalloonBehaviour = liftingBalloonColliderBehaviour.liftingBalloon;
                        var liftingBalloonData = liftingBalloonBehaviour.data;
                        if (liftingBalloonData != null) // Sanity check. 
                        {
                            FireballTouchedLiftingBalloon.Dispatch(liftingBalloonData);
                        }
                    }
                }
                else if (go.CompareTag(Tags.BREAKABLE_BOUNCER))
                {
                    var breakableBouncerBehaviour = go.GetComponent<BreakableBouncerBehaviour>();
                    if (breakableBouncerBehaviour)
                    {
                        var breakableBouncerData = breakableBouncerBehaviour.data;
                        if (breakableBouncerData != null) // Sanity check. 
                        {
                            FireballTouchedBreakableBouncer.Dispatch(breakableBouncerData);
                        }
                    }
                }
            }
        }

        private void HandleFireballExplosion(FireballBehaviour fireballBehaviour)
        {
            // Reports where the fireball is at the moment its explosion signal fires.
            FireballIsExploding.Dispatch(fireballBehaviour.transform.position);
        }
    }
 }
