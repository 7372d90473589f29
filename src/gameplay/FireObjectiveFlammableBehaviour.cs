/*
 * Drives the scene side of a fire-objective flammable: a swinging lamp, lit and unlit visuals, a
 * growable trigger collider and an animated teardown. Collisions with bubbles or fireballs are not
 * handled here; they are reported through signals on the assigned engine. Each frame, Update
 * swings rotationContainer on a sine wave. AddSwingImpact raises the wave's amplitude and speed
 * fields and then tweens them back to idle, so every SetIsLit call kicks the lamp. Grow targets
 * are multiples of the collider radius and visuals scale captured in Start, so Start must have run
 * before Grow.
 */
using System.Collections;

using UnityEngine;
using DG.Tweening;

using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class FireObjectiveFlammableBehaviour : DataBehaviour<FireObjectiveFlammableData>
    {
        public Sprite spriteOn;
        public Sprite spriteOff;
        public SpriteRenderer lampSpriteRenderer;
        public ParticleSystem fireParticleSystem;
        public ParticleSystem explosionParticleSystem;
        public ParticleSystem glowParticleSystem;
        public Transform rotationContainer;
        public CircleCollider2D collider2d;
        public SpriteRenderer colliderVisuals;
        public SpriteRenderer potentiallyLitVisuals;

        /// <summary>
        /// Must be assigned before any trigger contact, because OnTriggerEnter2D dispatches its hit
        /// signals.
        /// </summary>
        [HideInInspector] public FireObjectiveEngine engine;

        /// <summary>
        /// The swing phase in radians, kept within [0, 2π) by Update.
        /// </summary>
        private float _currentProgress;

        /// <summary>
        /// Amplitude in degrees and phase step per frame. AddSwingImpact sets them to the swing
        /// values, and tweens bring them back to these idle values.
        /// </summary>
        private float _currentMaxAngle = MAX_ANGLE_IDLE;
        private float _currentSpeed = SPEED_IDLE;

        /// <summary>
        /// Counts how many times Grow has enlarged the collider, capped at MAX_GROW_LEVEL.
        /// </summary>
        private int _currentGrowLevel = 0;

        private float _initialColliderRadius;
        private float _initialColliderVisualsScale;

        /// <summary>
        /// Non-null while a potentially-lit pulse runs, which stops AnimateAsPotentiallyLit from
        /// starting a second one.
        /// </summary>
        private Coroutine _potentiallyLitAnimationRoutine;

        private const float MAX_ANGLE_IDLE = 3f;
        private const float SPEED_IDLE = 0.02f;

        private const float MAX_ANGLE_SWING = 20;
        private const float SPEED_SWING = 0.1f;
        private const float SWING_DURATION = 5f;

        private const int MAX_GROW_LEVEL = 3;
        /// <summary>
        /// Each grow level adds 15% of the initial size, so level 3 gives 1 + 3 × 0.15 = 1.45 times
        /// the size.
        /// </summary>
        private const float GROW_PERCENTAGE = 0.15f;

        protected void Start()
        {
            _initialColliderRadius = collider2d.radius;
            _initialColliderVisualsScale = colliderVisuals.transform.localScale.x;
        }

        public void SetIsLit(bool isLit)
        {
            // Both lighting and unlighting kick the lamp into a swing.
            AddSwingImpact();

            if (isLit)
            {
                colliderVisuals.color = Color.white;
                lampSpriteRenderer.sprite = spriteOn;
                fireParticleSystem.Play(true);
                explosionParticleSystem.Play(true);
            }
            else
            {
                // An unlit flammable keeps its collider visuals at 30% opacity.
                colliderVisuals.color = new Color(1, 1, 1, 0.3f);
                lampSpriteRenderer.sprite = spriteOff;
                fireParticleSystem.Stop(true);
                explosionParticleSystem.Stop(true);
            }
        }

        private void AddSwingImpact()
        {
            // Both values jump to their swing settings, then tween back to idle in parallel over
            // SWING_DURATION (5 seconds).
            _currentMaxAngle = MAX_ANGLE_SWING;
            _currentSpeed = SPEED_SWING;

            TweenFactory.GameplaySequence()
                .Join(DOTween.To(() => _currentMaxAngle, x => _currentMaxAngle = x, MAX_ANGLE_IDLE, SWING_DURATION))
                .Join(DOTween.To(() => _currentSpeed, x => _currentSpeed = x, SPEED_IDLE, SWING_DURATION));
        }

        public void PlayAnimationAndDestroy()
        {
            StartCoroutine(AnimatedDestroyRoutine());
        }

        private IEnumerator AnimatedDestroyRoutine()
        {
            // The collider is removed first, so no further trigger hits arrive during the fade.
            Destroy(collider2d);

            fireParticleSystem.Stop(true);
            Destroy(glowParticleSystem);

            TweenFactory.GameplaySequence()
                .Join(lampSpriteRenderer.DOFade(0, 0.3f))
                .Join(colliderVisuals.DOFade(0, 0.3f));

            potentiallyLitVisuals.gameObject.SetActive(false);

            // Deactivation waits until both particle systems have finished and the lamp's alpha
            // has reached zero after its 0.3 second fade.
            while (fireParticleSystem.IsAlive(true) || explosionParticleSystem.IsAlive(true) || lampSpriteRenderer.color.a > 0)
            {
                yield return null;
            }

            DeactivateGameObject();
        }

        public void Grow()
        {
            // Calls beyond level 3 are ignored.
            if (_currentGrowLevel < MAX_GROW_LEVEL)
            {
                _currentGrowLevel++;

                // Example: an initial radius of 0.5 at level 2 tweens to 0.5 × 1.3 = 0.65 over 0.3
                // seconds, and the visuals scale uses the same factor.
                TweenFactory.GameplaySequence()
                    .Join(DOTween.To(() => collider2d.radius, r => collider2d.radius = r, _initialColliderRadius * (1 + _currentGrowLevel * GROW_PERCENTAGE), 0.3f))
                    .Join(colliderVisuals.transform.DOScale(_initialColliderVisualsScale * (1 + _currentGrowLevel * GROW_PERCENTAGE), 0.3f));
            }
        }

        protected void OnTriggerEnter2D(Collider2D otherCollider)
        {
            // Contacts are ignored when either object is inactive in the hierarchy.
            if (!otherCollider.gameObject.activeInHierarchy || !gameObject.activeInHierarchy)
                return;

            if (otherCollider.gameObject.CompareTag(Tags.BUBBLE))
            {
                var bubbleBehaviour = otherCollider.GetComponent<BubbleBehaviour>();

                // A signal goes out only when both this flammable and the bubble have data
                // attached.
                if (data != null && bubbleBehaviour.data != null)
                    engine.FlammableHitByBubbleSignal.Dispatch(data, bubbleBehaviour.data);
            }
            else if (otherCollider.gameObject.CompareTag(Tags.FIREBALL))
            {
                if (data != null)
                    engine.FlammableHitByFireballSignal.Dispatch(data);
            }
        }

        /// <summary>
        /// The phase advances by _currentSpeed scaled by Time.timeScale, so a timeScale of 0
        /// freezes the swing. At idle speed, one full cycle takes 2π / 0.02 ≈ 314 frames.
        /// </summary>
        private void Update()
        {
            // This implementes Simple Harmonic Motion.
            _currentProgress = (_currentProgress + _currentSpeed * Time.timeScale) % (Mathf.PI * 2);
            // At idle the lamp swings within ±3°, and right after an impact within ±20°.
            rotationContainer.transform.rotation = Quaternion.Euler(0, 0, Mathf.Sin(_currentProgress) * _currentMaxAngle);
        }

        public void AnimateAsPotentiallyLit()
        {
            // A call made while a pulse is running is ignored rather than restarting the pulse.
            if (_potentiallyLitAnimationRoutine == null)
                _potentiallyLitAnimationRoutine = StartCoroutine(PotentiallyLitAnimationRoutine());
        }

        private IEnumerator PotentiallyLitAnimationRoutine()
        {
            // Each pulse resets to full opacity and unit scale, then grows to 1.5× while fading
            // out over 0.9 seconds.
            potentiallyLitVisuals.color = Color.white;
            potentiallyLitVisuals.transform.localScale = Vector3.one;

            yield return TweenFactory.GameplaySequence()
                .Insert(0, potentiallyLitVisuals.transform.DOScale(1.5f, 0.9f).SetEase(Ease.OutSine))
                .Insert(0, potentiallyLitVisuals.DOFade(0, 0.9f).SetEase(Ease.OutSine))
                .WaitForCompletion();

            // The field is cleared only after the sequence completes, which allows the next pulse.
            _potentiallyLitAnimationRoutine = null;
        }
    }
}
