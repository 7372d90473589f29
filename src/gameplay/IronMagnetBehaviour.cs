/*
 * Controls a magnet's visuals. Four shutters slide outward and their lights fade in when the
 * magnet turns active, and they slide back and dim when it turns inactive. An area particle effect
 * plays while the magnet is active. SetActive animates only when the requested state differs from
 * the last one. Before starting, each new sequence completes the opposite one, so the relative
 * shutter moves always begin from a fully open or fully closed position. SetAlwaysOn hides every
 * shutter and light and swaps the sprite. FadeOut returns a coroutine that callers can yield on
 * during destruction.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.Rendering;
using DG.Tweening;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class IronMagnetBehaviour : DataBehaviour<IronMagnetData>
    {
        public Sprite alwaysOnSprite;
        
        public SpriteRenderer spriteRenderer;
        public SpriteRenderer topShutterRenderer;
        public SpriteRenderer leftShutterRenderer;
        public SpriteRenderer rightShutterRenderer;
        public SpriteRenderer bottomShutterRenderer;
        
        public SpriteRenderer topShutterLightRenderer;
        public SpriteRenderer leftShutterLightRenderer;
        public SpriteRenderer rightShutterLightRenderer;
        public SpriteRenderer bottomShutterLightRenderer;

        public ParticleSystem areaParticleSystem;
        public Collider2D levelScrollCollider;
        
        /// <summary>
        /// Built with auto-kill off, so the sequences stay alive and can later be completed and
        /// killed from here.
        /// </summary>
        private Sequence _openSequence;
        private Sequence _closeSequence;
        /// <summary>
        /// The last requested state starts false. A first SetActive(false) therefore plays nothing,
        /// and a first SetActive(true) opens the shutters.
        /// </summary>
        private bool _isActive;
        
        public void SetAlwaysOn() {
            topShutterRenderer.enabled = false;
            leftShutterRenderer.enabled = false;
            rightShutterRenderer.enabled = false;
            bottomShutterRenderer.enabled = false;
            
            topShutterLightRenderer.enabled = false;
            leftShutterLightRenderer.enabled = false;
            rightShutterLightRenderer.enabled = false;
            bottomShutterLightRenderer.enabled = false;

            spriteRenderer.sprite = alwaysOnSprite;
        }
        
        public void SetActive(bool isActive) {
            var topShutterTransform = topShutterRenderer.transform;
            var leftShutterTransform = leftShutterRenderer.transform;
            var rightShutterTransform = rightShutterRenderer.transform;
            var bottomShutterTransform = bottomShutterRenderer.transform;

            // The moves are relative, so without this guard two SetActive(true) calls in a row
            // would push each shutter 0.5 units instead of 0.25.
            if (isActive != _isActive) {
                if (isActive) {
                    areaParticleSystem.Play();

                    if (_closeSequence != null) {
                        // Kill(true) jumps the close sequence to its end before killing it, so the
                        // shutters reach the closed offset before the open move starts.
                        _closeSequence.Kill(true);
                    }

                    // All four shutters move 0.25 units outward over 0.3 s while their lights fade
                    // to full, all starting at time 0.
                    _openSequence = TweenFactory.GameplaySequence()
                        .SetAutoKill(false)
                        .Insert(0f, topShutterTransform.DOLocalMoveY(0.25f, 0.3f).SetRelative())
                        .Insert(0f, leftShutterTransform.DOLocalMoveX(-0.25f, 0.3f).SetRelative())
                        .Insert(0f, rightShutterTransform.DOLocalMoveX(0.25f, 0.3f).SetRelative())
                        .Insert(0f, bottomShutterTransform.DOLocalMoveY(-0.25f, 0.3f).SetRelative())
                        .Insert(0f, topShutterLightRenderer.DOFade(1f, 0.3f))
                        .Insert(0f, leftShutterLightRenderer.DOFade(1f, 0.3f))
                        .Insert(0f, rightShutterLightRenderer.DOFade(1f, 0.3f))
                        .Insert(0f, bottomShutterLightRenderer.DOFade(1f, 0.3f));
                }
                else {
                    areaParticleSystem.Stop();
                    
                    if (_openSequence != null) {
                        _openSequence.Kill(true);
                    }
                    // Mirrors the open sequence: the same 0.25 units back inward, with the lights
                    // fading to 0.
                    _closeSequence = TweenFactory.GameplaySequence()
                        .SetAutoKill(false)
                        .Insert(0f, topShutterTransform.DOLocalMoveY(-0.25f, 0.3f).SetRelative())
                        .Insert(0f, leftShutterTransform.DOLocalMoveX(0.25f, 0.3f).SetRelative())
                        .Insert(0f, rightShutterTransform.DOLocalMoveX(-0.25f, 0.3f).SetRelative())
                        .Insert(0f, bottomShutterTransform.DOLocalMoveY(0.25f, 0.3f).SetRelative())
                        .Insert(0f, topShutterLightRenderer.DOFade(0f, 0.3f))
                        .Insert(0f, leftShutterLightRenderer.DOFade(0f, 0.3f))
                        .Insert(0f, rightShutterLightRenderer.DOFade(0f, 0.3f))
                        .Insert(0f, bottomShutterLightRenderer.DOFade(0f, 0.3f));
                }
            }

            _isActive = isActive;
        }

        public Coroutine FadeOut() {
            return StartCoroutine(FadeOutRoutine());
        }

        private IEnumerator FadeOutRoutine() {
            // Completes any running open or close sequence first, so no shutter tween keeps
            // running during the fade.
            if (_openSequence != null) {
                _openSequence.Kill(true);
            }

            if (_closeSequence != null) {
                _closeSequence.Kill(true);
            }

            this.areaParticleSystem.Stop();

            // Fades the base sprite and every shutter and light to transparent over 0.3 s. The
            // coroutine ends when the sequence completes.
            yield return TweenFactory.GameplaySequence()
                .Insert(0f, this.spriteRenderer.DOFade(0f, 0.3f))
                .Insert(0f, this.topShutterRenderer.DOFade(0f, 0.3f))
                .Insert(0f, this.leftShutterRenderer.DOFade(0f, 0.3f))
                .Insert(0f, this.rightShutterRenderer.DOFade(0f, 0.3f))
                .Insert(0f, this.bottomShutterRenderer.DOFade(0f, 0.3f))
                .Insert(0f, this.topShutterLightRenderer.DOFade(0f, 0.3f))
                .Insert(0f, this.leftShutterLightRenderer.DOFade(0f, 0.3f))
                .Insert(0f, this.rightShutterLightRenderer.DOFade(0f, 0.3f))
                .Insert(0f, this.bottomShutterLightRenderer.DOFade(0f, 0.3f))
                .WaitForCompletion();
        }
    }
}
