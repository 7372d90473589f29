/*
 * Drives a bouncer that reports fast collisions, pulses, and can fade away. A collision counts
 * only when both objects are active, the bouncer is ready, the other body moves faster than the
 * threshold and data is set; it then dispatches bouncerCollidedSignal. StartPulseAnimation clears
 * the ready flag, wakes the character and plays the wave for five seconds, then puts the character
 * to sleep and re-arms only once the sleeping loop is active. StartFadeOutAnimation disables the
 * collider and tweens the sprite and character away. Both return their Coroutine so callers can
 * yield on them.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class ReactiveBouncerBehaviour : DataBehaviour<ReactiveBouncerData>
    {
        public CircleCollider2D circleCollider;
        public SpriteRenderer spriteRenderer;
        public Sprite smallHouse;
        public Sprite largeHouse;
        public ParticleSystem pulseWaveParticleSystem;
        public ReactiveBouncerCharacterBehaviour character;

        public const float REACTIVE_BOUNCER_PULSE_RADIUS_COEFFICIENT = 2f;
        
        /// <summary>
        /// Base radius cached in Awake, so each SetupSize call scales from the prefab value instead
        /// of compounding: with base 1, Small gives 0.8 and a later Large gives 1.2, not 0.96.
        /// </summary>
        private float _circleColliderRadius;
        private const float REACTION_THRESHOLD = 0.2f;
        
        public readonly Alsanor.Signals.Signal<ReactiveBouncerData> bouncerCollidedSignal = new Alsanor.Signals.Signal<ReactiveBouncerData>();

        private bool _isReady = true;

        public void SetupSize (ReactiveBouncerData.Size size)
        {
            // Size values other than Small and Large leave the collider radius and sprite
            // unchanged.
            switch (size)
            {
                case ReactiveBouncerData.Size.Small:
                    circleCollider.radius = _circleColliderRadius * 0.8f;
                    spriteRenderer.sprite = smallHouse;
                    break;
                
                case ReactiveBouncerData.Size.Large:
                    circleCollider.radius = _circleColliderRadius * 1.2f;
                    spriteRenderer.sprite = largeHouse;
                    break;
            }
        }
        
        public Coroutine StartPulseAnimation()
        {
            return StartCoroutine(PulseRoutine());
        }

        public Coroutine StartFadeOutAnimation()
        {
            return StartCoroutine(FadeOutRoutine());
        }

        private void Awake()
        {
            _circleColliderRadius = circleCollider.radius;
        }

        private IEnumerator PulseRoutine()
        {
            // While false, OnCollisionEnter2D ignores hits, so the bouncer cannot be triggered
            // again during its pulse.
            _isReady = false;

            character.PlayWakeUpAnimation();
            ActivatePulseWaveAnimation();
            
            float duration = 0;
            // Time.deltaTime is summed each frame, so the awake phase lasts about five seconds of
            // scaled game time.
            while (duration < 5.0f)
            {
                duration += Time.deltaTime;
                yield return null;
            }

            character.PlayFallAsleepAnimation();
            // Re-arming waits for the sleeping_loop animation, which the fall-asleep set switches
            // to, not merely for the fall-asleep call.
            while(!character.IsSleepingAnimationPlaying)
            {
                yield return null;
            }
            ReadyReactiveBouncer();
        }

        private IEnumerator FadeOutRoutine()
        {
            // Disabled first so the bouncer collides with nothing while it flies away.
            circleCollider.enabled = false;
            character.PlayFlyAwayAnimation();
            
            // All three tweens start at time 0, so the sequence lasts as long as its longest
            // tween, the 2.5 second relative move; yielding WaitForCompletion ends the coroutine
            // only when that finishes.
            yield return TweenFactory.GameplaySequence().SetAutoKill().
                Insert(0.0f, spriteRenderer.DOFade(0.0f, 0.3f)).
                Insert(0.0f, character.transform.DOLocalRotate(new Vector3(0f,0f,-20f), 0.3f).SetEase(Ease.InSine)).
                Insert(0.0f, character.transform.DOMove(new Vector3(60f, 50f), 2.5f).SetRelative().SetEase(Ease.InSine)).WaitForCompletion();
        }

        private void ReadyReactiveBouncer()
        {
            _isReady = true;
        }

        private void ActivatePulseWaveAnimation()
        {
            pulseWaveParticleSystem.Play(true);
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (!collision.gameObject.activeInHierarchy || !gameObject.activeInHierarchy)
            {
                return;
            }

            if (_isReady)
            {
                // Slow contacts are ignored: a body moving at 0.15 units per second stays below
                // the 0.2 threshold and dispatches nothing.
                if (collision.rigidbody.velocity.magnitude > REACTION_THRESHOLD
                    && data != null)
                {
                    bouncerCollidedSignal.Dispatch(data);
                }
            }
        }
    }
}
