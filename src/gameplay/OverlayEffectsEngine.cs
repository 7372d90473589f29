/*
 * Plays one-shot overlay effects. Each method takes an instance from its own pool, parented under
 * this engine's transform, places it, and starts the instance's effect routine as a coroutine on
 * this engine. The returned Coroutine lets callers yield until the effect ends. Each cast assumes
 * the pool holds the matching effect subtype; a pool set up with another prefab type makes the
 * cast throw InvalidCastException. Because the coroutines run on the engine rather than on the
 * instances, deactivating or destroying the engine stops every running effect.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class OverlayEffectsEngine : BaseEngine, IOverlayEffectsEngine
    {
        /// <summary>
        /// Each pool below feeds one method. The shelled-bubble and sliding-hinge pools must both
        /// hold TwoHalfsExplosionOverlayEffectBehaviour prefabs.
        /// </summary>
        [Header("Prefab pools")]
        public OverlayEffectsPool bubbleFlashPool;
        public OverlayEffectsPool bubbleExplosionPool;
        public OverlayEffectsPool droppingHingePool;
        public OverlayEffectsPool powerUpSpawnPool;
        public OverlayEffectsPool ironBubbleExplosionPool;
        public OverlayEffectsPool throwHingePool;
        public OverlayEffectsPool stickyBubbleExplosionPool;
        public OverlayEffectsPool shelledBubbleExplosionPool;
        public OverlayEffectsPool slidingHingeExplosionPool;

        /// <summary>
        /// The color goes to the flash routine, so one pooled prefab serves every bubble color.
        /// </summary>
        public Coroutine FlashBubble(BubbleColor color, Vector2 position, Quaternion rotation)
        {
            BubbleFlashEffectBehaviour flashEffect =
                (BubbleFlashEffectBehaviour) bubbleFlashPool.Spawn(transform);
            flashEffect.transform.position = position;
            flashEffect.transform.rotation = rotation;
            return StartCoroutine(flashEffect.PlayAnimation(color));
        }

        /// <summary>
        /// The delay is handed to the effect's routine; spawning and placement happen at once
        /// either way.
        /// </summary>
        public Coroutine ExplodeBubble(BubbleColor color, Vector2 position, Quaternion rotation, float delay)
        {
            BubbleExplosionEffectBehaviour explosionEffect =
                (BubbleExplosionEffectBehaviour) bubbleExplosionPool.Spawn(transform);
            explosionEffect.transform.position = position;
            explosionEffect.transform.rotation = rotation;
            return StartCoroutine(explosionEffect.ShowDelayedExplosion(color, delay));
        }

        /// <summary>
        /// This method, SpawnPowerUp, ExplodeIronBubble, ExplodeStickyBubble and
        /// ExplodeSlidingHinge set only position, so the instance keeps whatever rotation it has
        /// after Spawn.
        /// </summary>
        public Coroutine DropHinge(Vector2 position)
        {
            DroppingHingeEffectBehaviour hingeEffect =
                (DroppingHingeEffectBehaviour) droppingHingePool.Spawn(transform);
            hingeEffect.transform.position = position;
            return StartCoroutine(hingeEffect.ShowEffect());
        }

        public Coroutine SpawnPowerUp(Vector2 position)
        {
            SpawnPowerUpEffectBehaviour schupsieEffect =
                (SpawnPowerUpEffectBehaviour) powerUpSpawnPool.Spawn(transform);
            schupsieEffect.transform.position = position;
            return StartCoroutine(schupsieEffect.ShowEffect());
        }

        public Coroutine ExplodeIronBubble(Vector2 position)
        {
            var ironBubbleExplosion = (IronBubbleExplosionEffectBehaviour)
                ironBubbleExplosionPool.Spawn(transform);
            ironBubbleExplosion.transform.position = position;
            return StartCoroutine(ironBubbleExplosion.ShowEffect());
        }

        /// <summary>
        /// The effect starts at origin and is given the target bubble's behaviour, looked up from
        /// its data, rather than a fixed end point.
        /// </summary>
        public Coroutine ThrowHinge(Vector2 origin, BubbleData target)
        {
            var throwHinge = (ThrowHingeEffectBehaviour) throwHingePool.Spawn(transform);
            throwHinge.transform.position = origin;
            BubbleBehaviour targetBehaviour = GetBehaviourFromData<BubbleBehaviour>(target);
            return StartCoroutine(throwHinge.ShowEffect(targetBehaviour));
        }

        public Coroutine ExplodeStickyBubble(Vector2 position)
        {
            var stickyBubbleExplosion = (StickyBubbleExplosionEffectBehaviour)
                stickyBubbleExplosionPool.Spawn(transform);
            stickyBubbleExplosion.transform.position = position;
            return StartCoroutine(stickyBubbleExplosion.ShowEffect());
        }

        /// <summary>
        /// Position and rotation are copied from the shelled bubble's behaviour transform, so that
        /// behaviour must still be resolvable from the data when this is called.
        /// </summary>
        public Coroutine ExplodeShelledBubble(ShelledBubbleData shelledBubbleData)
        {
            TwoHalfsExplosionOverlayEffectBehaviour shelledBubbleExplosion = (TwoHalfsExplosionOverlayEffectBehaviour)
                shelledBubbleExplosionPool.Spawn(transform);
            ShelledBubbleBehaviour shelledBubbleBehaviour =
                GetBehaviourFromData<ShelledBubbleBehaviour>(shelledBubbleData);
            shelledBubbleExplosion.transform.position = shelledBubbleBehaviour.transform.position;
            shelledBubbleExplosion.transform.rotation = shelledBubbleBehaviour.transform.rotation;
            return StartCoroutine(shelledBubbleExplosion.ShowEffect());
        }

        /// <summary>
        /// Uses the same two-halves effect type as shelled bubbles, but from a plain position with
        /// no rotation.
        /// </summary>
        public Coroutine ExplodeSlidingHinge(Vector2 position)
        {
            var slidingHingeExplosion = (TwoHalfsExplosionOverlayEffectBehaviour)
                slidingHingeExplosionPool.Spawn(transform);
            slidingHingeExplosion.transform.position = position;
            return StartCoroutine(slidingHingeExplosion.ShowEffect());
        }
    }
}
