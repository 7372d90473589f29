/*
 * Pushes 2D rigidbodies sideways while they overlap the zone's trigger, and drives the zone's
 * visuals from the same force value. Configure must run first: it stores the force, flips the
 * object for left-blowing zones, stretches the collider and visuals, sets the scroll and particle
 * speeds, and starts the particle burst loops when the force is high enough. Trigger enter and
 * exit keep a list of the rigidbodies inside, and FixedUpdate pushes every listed body each
 * physics step unless physics culling is on. Render culling hides the visuals and suppresses
 * bursts, and PlayDestroyAnimation drops the zone downward so a caller can wait for it to finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay.config;
using Random = UnityEngine.Random;


namespace fenlevio.gameplay
{

    /// <summary>
    /// Hex gameplay wind tunnel component.
    /// Should be attached to the wind tunnel object, adds wind force to the every object that is it collided with 
    /// </summary>
    public class WindZoneBehaviour : DataBehaviour<WindZoneData>, ICullableBehaviour
    {
        #region Fields - other behaviours

        /// <summary>
        /// The trigger whose height ScaleElements stretches; WindZoneEngine reads its bounds to
        /// find the zone's upper and lower edges.
        /// </summary>
        public BoxCollider2D collider2DHere;

        /// <summary>
        /// One of these three materials is picked for each particle burst by GetParticleMaterial.
        /// </summary>
        public Material pigeonMaterial;
        public Material cowMaterial;
        public Material sharkMaterial;


        public ParticleSystem particleSystemBackground;

        public ParticleSystem particleSystemForeground;

        public ParticleSystemRenderer particleSystemRendererBackground;

        public ParticleSystemRenderer particleSystemRendererForeground;


        public GameObject rendererContainer;
        public MeshRenderer windScrollBackground;
        public GameObject windStreaks;
        public Transform[] transformsThatNeedsScaling;
        public ParticleSystem[] particleSystems; 
        
        /// <summary>
        /// Written by SetRenderCulling and read by the burst loops, which keep running but skip
        /// playing while this is true.
        /// </summary>
        private bool _isRenderCulled;
        /// <summary>
        /// Rigidbodies pushed each physics step; filled on trigger enter and emptied on exit or
        /// when FixedUpdate finds a body missing or inactive.
        /// </summary>
        private readonly List<Rigidbody2D> _objectsAffectedByWind = new List<Rigidbody2D>();
        private float _force;
        /// <summary>
        /// While true, FixedUpdate returns before pushing anything.
        /// </summary>
        private bool _isPhysicsCulled;

        #endregion

        
        #region Public methods

        /// <summary>
        /// Configure wind tunnel object
        /// </summary>
        /// <param name="windZoneData">Data object to configure from</param>
        /// <param name="scaling">Scale to apply to the visual representation</param>
        public void Configure(WindZoneData windZoneData, float scaling)
        {
            _force = windZoneData.force;
            // Below a force of 40 the streaks stay off and no burst loops start, so a zone of
            // force 30 never shows particle bursts.
            bool isLowForce = _force < 40;
            windStreaks.SetActive(!isLowForce);
            
            if(!isLowForce)
            {
                // The background loop bursts about every 5 to 7 seconds and the foreground loop
                // about every 20 to 22.
                StartCoroutine(SpawnParticlesRoutine(particleSystemBackground, particleSystemRendererBackground, 5.0f));
                StartCoroutine(SpawnParticlesRoutine(particleSystemForeground, particleSystemRendererForeground, 20.0f));
            }

            FlipTransformOnDirection(windZoneData.direction);
            ScaleElements(scaling);
            // Force 105 gives 0.5, and that single value sets both the scroll speed and the
            // particle speeds.
            float normalizedForce = GetNormalizedForce();
            SetScrollSpeed(normalizedForce);
            AccelerateParticleSystems(particleSystems, normalizedForce);
        }

        /// <summary>
        /// Gets the normalized 0-1 value for the force
        /// </summary>
        public float GetNormalizedForce()
        {
            // Maps force 10 to 0 and force 200 to 1, with no clamping, so force 295 gives 1.5 and
            // force 5 gives a small negative value.
            return (_force - 10)/190;
        }


        #endregion

        #region ICullableBehaviour implementation

        public void SetRenderCulling(bool isRenderCulled)
        {
            _isRenderCulled = isRenderCulled;
            // Calls SetActive only when the container's state disagrees with the request; being
            // culled means the container is turned off.
            if (rendererContainer.activeInHierarchy == isRenderCulled)
            {
                rendererContainer.SetActive(!isRenderCulled);
            }
        }

        public void SetNotSimulated()
        {
            _isPhysicsCulled = true;
        }

        /// <summary>
        /// Leaves the physics flag as the previous call set it, so wind keeps its current on or off
        /// state.
        /// </summary>
        public void SetStaticSimulated()
        {

        }

        public void SetFullSimulated()
        {
            _isPhysicsCulled = false;
        }

        #endregion
        
        #region Particle and scroll Speed
        
        private IEnumerator SpawnParticlesRoutine(ParticleSystem particlesSystem, ParticleSystemRenderer particleSystemRenderer, float interval)
        {
            // Delays the first burst by a random fraction of the interval, for example up to 5
            // seconds for the background system.
            yield return new WaitForSeconds(interval * Random.value);

            while (true)
            {
                // While culled the loop still waits out each interval, so bursts resume on their
                // own once the zone is shown again.
                if (!_isRenderCulled)
                {
                    Material particlesMaterial = GetParticleMaterial();
                    particleSystemRenderer.material = particlesMaterial;
                    particlesSystem.Play();
                }

                // Each later wait is the interval plus 0 to 2 seconds.
                yield return new WaitForSeconds(interval + (Random.value * 2));
            }
        }

        /// <summary>
        /// Pigeon is the default; above force 160 a roll below 0.1 picks shark (10%), a roll from
        /// 0.1 up to 0.3 picks cow (20%), and any other roll keeps pigeon.
        /// </summary>
        private Material GetParticleMaterial()
        {
            Material particlesMaterial = pigeonMaterial;
            if (_force > 160)
            {
                float random = Random.value;
                if (random < 0.3f)
                {
                    particlesMaterial = cowMaterial;
                    if (random < 0.1f)
                    {
                        particlesMaterial = sharkMaterial;
                    }
                }
            }

            return particlesMaterial;
        }
        

        private void SetScrollSpeed(float speedFactor)
        {
            // Runs from 1 at normalized force 0 to 8 at 1; normalized 0.5 gives 4.5.
            float scrollScale = 1 + (7*speedFactor);
            // Reading renderer.material gives this renderer its own material instance, so each
            // zone keeps its own scroll scale.
            windScrollBackground.material.SetFloat("_ScrollScale", scrollScale);
        }
        
        private static void AccelerateParticleSystems(ParticleSystem[] particleSystems, float speedFactor)
        {
            for (int i = 0; i < particleSystems.Length; i++)
            {
                ParticleSystem partSys = particleSystems[i];
                ParticleSystem.MainModule settings = partSys.main;
                ParticleSystem.MinMaxCurve startSpeed = settings.startSpeed;
                // Start speed is multiplied and lifetime divided by the same factor, so distance
                // travelled stays about the same; at factor 1.5 particles are 1.5 times faster and
                // live two-thirds as long. Only the constant of each curve is changed.
                startSpeed.constant *= 0.5f + speedFactor;
                settings.startSpeed = startSpeed;

                ParticleSystem.MinMaxCurve startLifetime = settings.startLifetime;
                startLifetime.constant /= 0.5f + speedFactor;
                settings.startLifetime = startLifetime;
            }
        }

        #endregion

        #region Initial Transform manipulation

        private void FlipTransformOnDirection(WindZoneConfig.Direction direction)
        {
            // Turning 180 degrees about the Y axis mirrors the zone's visuals; the direction of
            // the push itself comes from data.direction in FixedUpdate.
            if(direction == WindZoneConfig.Direction.Left)
            {
                transform.RotateAround(transform.position, Vector3.up, 180);
            }
        }

        private void ScaleElements(float scaling)
        {
            // Scaling of 1 or less changes nothing; above 1 the collider and listed transforms are
            // stretched in Y and the particle systems in X.
            if(scaling > 1)
            {
                Vector2 size = collider2DHere.size;
                size.y *= scaling;
                collider2DHere.size = size;
                
                for (int i = 0; i < transformsThatNeedsScaling.Length; i++)
                {
                   ScaleTransformInY(transformsThatNeedsScaling[i], scaling);
                }
                
                for (int i = 0; i < particleSystems.Length; i++)
                {
                    Transform partSys = particleSystems[i].transform;
                    ScaleTransformInX(partSys, scaling);
                }
            }
        }

        private static void ScaleTransformInY(Transform transformToScale, float yScaleFactor)
        {
            Vector3 scale = transformToScale.localScale;
            scale.y *= yScaleFactor;
            transformToScale.localScale = scale;
        }
        
        private static void ScaleTransformInX(Transform transformToScale, float xScaleFactor)
        {
            Vector3 scale = transformToScale.localScale;
            scale.x *= xScaleFactor;
            transformToScale.localScale = scale;
        }
        
        #endregion

        #region Physics

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Both objects must be active and TagsHelper must accept the other object before it
            // can be tracked.
            if (collision.gameObject.activeInHierarchy && gameObject.activeInHierarchy && TagsHelper.IsAffectedByWind(collision.gameObject))
            {
                Rigidbody2D rb = collision.attachedRigidbody;
                // The Contains check stops a body with several colliders from being added more
                // than once.
                if (rb && !_objectsAffectedByWind.Contains(rb))
                {
                    bool isAffectedByWind = true;
                    // A bubble in the Shot state is never added; the state is checked only on
                    // entry, so a later state change has no effect until the bubble enters again.
                    if (collision.CompareTag(Tags.BUBBLE))
                    {
                        BubbleBehaviour bubbleBehaviour = collision.GetComponent<BubbleBehaviour>();
                        if (bubbleBehaviour && bubbleBehaviour.data.state == BubbleState.Shot)
                        {
                            isAffectedByWind = false;
                        }
                    }

                    if (isAffectedByWind)
                    {
                        _objectsAffectedByWind.Add(rb);
                    }
                }
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            // Exits that happen while either object is inactive are ignored here; FixedUpdate then
            // drops those stale bodies.
            if (collision.gameObject.activeInHierarchy && gameObject.activeInHierarchy && TagsHelper.IsAffectedByWind(collision.gameObject))
            {
                Rigidbody2D rb = collision.attachedRigidbody;
                if (rb)
                {
                    _objectsAffectedByWind.Remove(collision.attachedRigidbody);
                }
            }
        }

        private void FixedUpdate()
        {
            if (_isPhysicsCulled)
            {
                return;
            }
            // Walking backward lets RemoveAt drop an entry without skipping the one after it.
            for (int i = _objectsAffectedByWind.Count - 1; i >= 0; i--)
            {
                Rigidbody2D rb = _objectsAffectedByWind[i];
                if (rb != null && (rb.gameObject.activeInHierarchy))
                {
                    // Direction comes from the data, not the transform, and the force is applied
                    // anew on every physics step the body stays listed.
                    Vector2 directionVector2 = (data.direction == WindZoneConfig.Direction.Left) ? Vector2.left : Vector2.right;
                    rb.AddForce(directionVector2 * _force);
                }
                else
                {
                    _objectsAffectedByWind.RemoveAt(i);

                }
            }
        }

        #endregion

        #region Destruction

        /// <summary>
        /// Returns the coroutine so the caller can yield on it until the drop finishes.
        /// </summary>
        public Coroutine PlayDestroyAnimation()
        {
            return StartCoroutine(DestroyAnimationRoutine());
        }

        private IEnumerator DestroyAnimationRoutine()
        {
            // Moves the zone 5 units down from its current local Y over 1 second, easing in.
            yield return TweenFactory.GameplaySequence()
                .Append(transform.DOLocalMoveY(-5f, 1f).SetRelative().SetEase(Ease.InQuad))
                .WaitForCompletion();
        }

        #endregion
    }
}
