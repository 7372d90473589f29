/*
 * Handles the arrow power-up's launch, rotation, explosion effects and hit reporting. Launch and
 * rotation requests look up the power-up's behaviour from its data and forward to its arrow
 * behaviour. Launch also hands over HandleArrowTriggerEnter, which turns each trigger contact into
 * one of three signals or ends the projectile. PlayExplosion reuses one set of particle systems by
 * moving and rotating them between emits instead of keeping separate systems per direction.
 */
using UnityEngine;
using fenlevio.foundation;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
    public class ArrowPowerUpSubEngine : BaseEngine, IArrowPowerUpSubEngine, IArrowPowerUpParticles
    {
        public Signal<GridNodeData> ArrowTouchedGridNode { get; private set; }
        public Signal<LiftingBalloonData> ArrowTouchedLiftingBalloon { get; private set; }
        public Signal<BreakableBouncerData> ArrowTouchedBreakableBouncer { get; private set; }

        public Transform directionalExplosionContainer;
        public ParticleSystem directionalShockwaveParticleSystem;
        public ParticleSystem directionalCloudsParticleSystem;
        public ParticleSystem directionalConfettiParticleSystem;
        public ParticleSystem directionalRayParticleSystem;
        public ParticleSystem directionalAfterGlowParticleSystem;
        public ParticleSystem radialExplosionParticleSystem;
        /// <summary>
        /// Single-slot buffer reused by EmitParticles, so GetBursts copies only the first burst and
        /// no array is allocated per emit.
        /// </summary>
        readonly ParticleSystem.Burst[] _bursts = new ParticleSystem.Burst[1];

        public ArrowPowerUpSubEngine()
        {
            ArrowTouchedGridNode = new Signal<GridNodeData>();
            ArrowTouchedLiftingBalloon = new Signal<LiftingBalloonData>();
            ArrowTouchedBreakableBouncer = new Signal<BreakableBouncerData>();
        }

        public Coroutine PlayLaunch(ArrowPowerUpData arrowPowerUpData)
        {
            var behaviour = GetBehaviourFromData<PowerUpBehaviour>(arrowPowerUpData.PowerUpData);
            var arrowBehaviour = behaviour.ArrowBehaviour;
            // This engine and the trigger handler go to the arrow behaviour, which invokes the
            // handler with the collider touched and the projectile that touched it.
            return arrowBehaviour.PlayLaunch(this, HandleArrowTriggerEnter);
        }

        public void AdvancePowerUpRotation(ArrowPowerUpData arrowPowerUpData)
        {
            var behaviour = GetBehaviourFromData<PowerUpBehaviour>(arrowPowerUpData.PowerUpData);
            var arrowBehaviour = behaviour.ArrowBehaviour;
            arrowBehaviour.AdvanceRotation();
        }

        public void PlayExplosion(Vector3 position, Quaternion rotation)
        {
            // The radial burst is only positioned, never rotated, unlike the directional systems
            // below.
            radialExplosionParticleSystem.transform.position = position;
            EmitParticles(radialExplosionParticleSystem);

            directionalExplosionContainer.transform.position = position;
            // Vector3.back * 90 is Euler(0, 0, -90), so this pass turns the container a quarter
            // turn one way about Z; the second pass uses +90, giving two opposite-facing sets of
            // emits.
            directionalExplosionContainer.transform.rotation = rotation * Quaternion.Euler(Vector3.back * 90);
            EmitParticles(directionalConfettiParticleSystem);
            EmitParticles(directionalCloudsParticleSystem);
            EmitParticles(directionalShockwaveParticleSystem);

            // Ray and afterglow are emitted only in this second orientation, while confetti,
            // clouds and shockwave are emitted in both.
            directionalExplosionContainer.transform.rotation = rotation * Quaternion.Euler(Vector3.back * -90);
            EmitParticles(directionalConfettiParticleSystem);
            EmitParticles(directionalCloudsParticleSystem);
            EmitParticles(directionalShockwaveParticleSystem);
            EmitParticles(directionalRayParticleSystem);
            EmitParticles(directionalAfterGlowParticleSystem);
        }

        /// <summary>
        /// Emits on demand the particle count of a system's first configured burst, overriding each
        /// particle's 3D rotation with the negated Euler angles of the system's transform.
        /// </summary>
        void EmitParticles(ParticleSystem particles)
        {
            var numBursts = particles.emission.burstCount;
            // A system with no bursts configured emits nothing.
            if (numBursts > 0)
            {
                particles.emission.GetBursts(_bursts);
                // Only the first burst's maxCount is used; any further bursts and minCount are
                // ignored.
                particles.Emit(
                    new ParticleSystem.EmitParams()
                    {
                        rotation3D = -particles.transform.rotation.eulerAngles
                    }, (int)_bursts[0].maxCount);
            }
        }

        void HandleArrowTriggerEnter(Collider2D collider2d, ArrowProjectileBehaviour projectileBehaviour)
        {
            var gameObj = collider2d.gameObject;
            // Contacts with inactive objects are dropped entirely.
            if (gameObj.activeInHierarchy)
            {
                // The checks run in order and only the first match applies, so grid-connectable
                // objects are never tested against the later tags.
                if (TagsHelper.IsConnectableToGrid(gameObj))
                {
                    var item = gameObj.GetComponent<GridNodeBehaviour>();
                    var itemData = item.data;
                    if (itemData != null)
                    {
                        ArrowTouchedGridNode.Dispatch(itemData);
                    }
                }
                else if (gameObj.CompareTag(Tags.LIFTING_BALLOON))
                {
                    var item = gameObj.GetComponent<LiftingBalloonColliderBehaviour>();
                    if (item)
                    {
                        // Balloon data is reached through the collider component's linked balloon,
                        // not from the collider object itself.
                        var liftingBalloon = item.liftingBalloon;
                        var itemData = liftingBalloon.data;
                        if (itemData != null)
                        {
                            ArrowTouchedLiftingBalloon.Dispatch(itemData);
                        }
                    }
                }
                else if (gameObj.CompareTag(Tags.BREAKABLE_BOUNCER))
                {
                    var item = gameObj.GetComponent<BreakableBouncerBehaviour>();
                    if (item)
                    {
                        var itemData = item.data;
                        if (itemData != null)
                        {
                            ArrowTouchedBreakableBouncer.Dispatch(itemData);
                        }
                    }
                }
                else if (TagsHelper.IsBlockingArrowPowerUp(gameObj))
                {
                    projectileBehaviour.Die();
                }
            }
        }
    }
}
