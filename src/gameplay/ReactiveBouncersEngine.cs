/*
 * Creates reactive bouncer objects from a prefab, ties each one to its ReactiveBouncerData through
 * the base engine, and reports their collisions through OnBouncerActivate. SetupWithSpineCharacter
 * has to run before CreateBouncer, since every new bouncer instantiates that stored character
 * prefab. Activating a bouncer plays a pulse and pushes nearby dynamic bodies outward with a
 * mass-scaled, capped impulse. The IsBouncerOnScreen test uses the same scaled radius as the push.
 * Destroying a bouncer runs a coroutine that detaches the behaviour, waits for the fade-out and
 * then deactivates its object.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class ReactiveBouncersEngine: BaseHexGridEngine, IReactiveBouncersEngine
    {
        /// <summary>
        /// The impulse is this value per unit of mass, capped at MAX_PULSE_POWER.
        /// </summary>
        private const float PULSE_POWER = 20f; 
        private const float MAX_PULSE_POWER = 100; 

        public ReactiveBouncerBehaviour reactiveBouncerPrefab;
        
        private readonly ContactFilter2D _contactFilter2D;
        /// <summary>
        /// Preallocated so activation does not allocate; overlaps beyond 1000 are dropped, which is
        /// what the warning in ActivateBouncer flags.
        /// </summary>
        private readonly Collider2D[] _circleCastResult = new Collider2D[1000];
        
        private SpineCharacterWrapper _characterPrefab;

        public ReactiveBouncersEngine()
        {
            OnBouncerActivate = new Signal<ReactiveBouncerData>();
            _contactFilter2D = ContactFilter2DHelper.GetContactFilter(false, null, true);
        }
        
        private static IEnumerator DestroyBouncerRoutine(ReactiveBouncerData bouncerData)
        {
            // The behaviour is taken off the data before the fade starts, and the GameObject is
            // deactivated only after the fade routine completes.
            var behaviour = DetachDataBehaviour<ReactiveBouncerData, ReactiveBouncerBehaviour>(bouncerData);
            
            yield return behaviour.StartFadeOutAnimation();
            
            behaviour.DeactivateGameObject();
        }
        
        private void HandleBouncerCollided(ReactiveBouncerData data)
        {
            OnBouncerActivate.Dispatch(data);
        }
        
        private static float GetRadiusOfReactiveBouncer(ReactiveBouncerData bouncerData)
        {
            var bouncerBehaviour = GetBehaviourFromData<ReactiveBouncerBehaviour>(bouncerData);
            // For example, collider radius 0.5 with scale (2, 3) gives 0.5 × 3 = 1.5, so
            // non-uniform scaling uses the larger axis.
            return bouncerBehaviour.circleCollider.radius * Mathf.Max(bouncerBehaviour.transform.localScale.x, bouncerBehaviour.transform.localScale.y);
        }

        public void CreateBouncer(CreateBouncerVO bouncer)
        {
            var newBouncer = Instantiate(reactiveBouncerPrefab);
            newBouncer.transform.SetParent(transform);
            newBouncer.transform.localPosition = bouncer.position;
            newBouncer.SetupSize(bouncer.data.size);
            // This hooks the instance's collisions to OnBouncerActivate.
            newBouncer.bouncerCollidedSignal.AddListener(HandleBouncerCollided);
            newBouncer.character.SetupWithSpineCharacter(Instantiate(_characterPrefab));

            AttachBehaviourToData(bouncer.data, newBouncer);
        }

        public void DestroyBouncer(ReactiveBouncerData bouncerData)
        {
            StartCoroutine(DestroyBouncerRoutine(bouncerData));
        }

        public void SetupWithSpineCharacter(SpineCharacterWrapper character)
        {
            _characterPrefab = character;
        }
        
        public bool IsBouncerOnScreen(ReactiveBouncerData bouncerData, float screenTopY)
        {
            var bouncerBehaviour = GetBehaviourFromData<ReactiveBouncerBehaviour>(bouncerData);
            var radiusOfBouncer = GetRadiusOfReactiveBouncer(bouncerData);

            // Only the top of the screen is checked. With y = 10 and radius 1.5 the bottom edge is
            // 8.5, which counts as on screen for any screenTopY of 8.5 or more.
            var bouncerBottomBoundary = bouncerBehaviour.transform.position.y - radiusOfBouncer;
            
            return bouncerBottomBoundary <= screenTopY;
        }

        public void ActivateBouncer(ReactiveBouncerData bouncerData)
        {
            var bouncerBehaviour = GetBehaviourFromData<ReactiveBouncerBehaviour>(bouncerData);
            bouncerBehaviour.StartPulseAnimation();

            var bouncerRadius = GetRadiusOfReactiveBouncer(bouncerData);
            
            // The search circle is twice the effective radius, so bodies near but not touching the
            // bouncer are also pushed.
            var overlappingColliders = Physics2D.OverlapCircle(bouncerBehaviour.transform.position, bouncerRadius * 2f,
                _contactFilter2D, _circleCastResult);

            // A count equal to the buffer size means results may have been cut off.
            if (overlappingColliders == _circleCastResult.Length)
            {
                SBDebug.LogWarning("Possibly exceeded maximum amount of circle cast results");
            }

            for (var i = 0; i < overlappingColliders; i++)
            {
                var result = _circleCastResult[i];
                var rb = result.GetComponent<Rigidbody2D>();

                // Colliders without a Rigidbody2D, or with a kinematic or static body, are
                // skipped.
                if (rb && rb.bodyType == RigidbodyType2D.Dynamic)
                {
                    var exitEarly = false;
                    
                    // Charging bubbles and arrow power-ups are left unpushed.
                    if (rb.CompareTag(Tags.BUBBLE))
                    {
                        var bubbleBehaviour = rb.GetComponent<BubbleBehaviour>();

                        if (bubbleBehaviour.data.state == BubbleState.CHARGING)
                        {
                            exitEarly = true;
                        }
                    }
                    else if (rb.CompareTag(Tags.ARROW_POWERUP))
                    {
                        exitEarly = true;
                    }
                    
                    if (!exitEarly)
                    {
                        // The push points from the bouncer centre to the body. With mass 2 the
                        // magnitude is 40, while mass 7 gives 140, capped at 100. A body exactly
                        // at the centre gets a zero direction and no push.
                        rb.AddForce((rb.transform.position - bouncerBehaviour.transform.position).normalized * Mathf.Min(PULSE_POWER * rb.mass, MAX_PULSE_POWER), ForceMode2D.Impulse);
                    }
                }
            }
        }

        /// <summary>
        /// Created in the constructor, so listeners can subscribe before any bouncer exists.
        /// </summary>
        public Signal<ReactiveBouncerData> OnBouncerActivate { get; private set; }

        /// <summary>
        /// Carries the data to attach and its position local to this engine's transform.
        /// </summary>
        public struct CreateBouncerVO
        {
            public ReactiveBouncerData data;
            public Vector2 position;

            public CreateBouncerVO(ReactiveBouncerData data, Vector2 position)
            {
                this.data = data;
                this.position = position;
            }

        }
    }
}
