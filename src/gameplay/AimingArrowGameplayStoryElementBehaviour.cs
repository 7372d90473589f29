/*
 * Shows and hides an arrow story element. Activation fades the arrow sprite and its shadow in from
 * transparent over 0.3 s and starts an endless bounce loop. Deactivation fades them out, then
 * stops the loop and disables the object. Two sequences are kept, one for the looping bounce and
 * one for the current fade. Each routine kills the running fade before starting its own, and after
 * its fade ends a routine clears or acts on state only if its fade is still the current one.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class AimingArrowGameplayStoryElementBehaviour : GameplayStoryElementBehaviour
    {
        public SpriteShadowPair arrow;

        private Sequence _sequence;
        private Sequence _showHideSequence;
        
        /// <summary>
        /// Bounce timing: each loop cycle waits 3 s, then makes 2 up-and-down hops of 0.1 s per
        /// leg.
        /// </summary>
        private const float JUMP_FX_LOOP_DELAY = 3f;
        private const float JUMP_FX_SPEED = 0.1f;
        private const int JUMP_FX_REPEAT_COUNT = 2;

        public override void ApplyTransformConfig(TransformConfig transformConfig)
        {
            transformConfig.ApplyTo(transform);
            arrow.AdjustShadow();
        }

        public override IEnumerator ActivateRoutine()
        {
            if (_showHideSequence != null)
            {
                _showHideSequence.Kill();
            }
            
            if (_sequence != null)
            {
                _sequence.Kill();
            }

            gameObject.SetActive(true);

            Vector3 jumpOrigin = transform.localPosition;
            // The hop target is 0.3 units along the element's own rotated up axis, so a rotated
            // arrow bounces along its facing.
            Vector3 jumpTarget = jumpOrigin + transform.localRotation * Vector3.up * 0.3f;

            _sequence = TweenFactory.GameplaySequence().SetLoops(-1);
            for (int i = 0; i < JUMP_FX_REPEAT_COUNT; i++)
            {
                // Worked timing: for i = 0 the arrow goes up at 3.0 s and back at 3.1 s; for i = 1
                // it goes up at 3.2 s and back at 3.3 s, so one loop cycle lasts 3.4 s.
                _sequence.Insert(JUMP_FX_LOOP_DELAY + i * JUMP_FX_SPEED * 2, transform.DOLocalMove(jumpTarget , JUMP_FX_SPEED));
                _sequence.Insert(JUMP_FX_LOOP_DELAY + JUMP_FX_SPEED + i * JUMP_FX_SPEED * 2, transform.DOLocalMove(jumpOrigin, JUMP_FX_SPEED));
            }
            
            Color clearColor = new Color(1f, 1f, 1f, 0f);
            arrow.sprite.color = clearColor;
            arrow.shadow.color = clearColor;

            Sequence showSequence = _showHideSequence = TweenFactory.GameplaySequence().SetAutoKill().Insert(0f, arrow.sprite.DOFade(1f, 0.3f)).Insert(0f, arrow.shadow.DOFade(1f, 0.3f));
            yield return showSequence.WaitForKill();
            // The field is cleared only if a hide started meanwhile has not already replaced this
            // fade.
            if (_showHideSequence == showSequence)
            {
                _showHideSequence = null;
            }
        }

        public override IEnumerator DeactivateRoutine()
        {
            if (_showHideSequence != null)
            {
                _showHideSequence.Kill();
            }
            
            Sequence hideSequence = _showHideSequence = TweenFactory.GameplaySequence().SetAutoKill().Insert(0f, arrow.sprite.DOFade(0f, 0.3f)).Insert(0f, arrow.shadow.DOFade(0f, 0.3f));
            yield return hideSequence.WaitForKill();
            // If a show replaced this fade while it ran, the element stays visible and its bounce
            // loop keeps running.
            if (_showHideSequence != hideSequence)
            {
                yield break;
            }
            _showHideSequence = null;
            
            _sequence.Kill();
            gameObject.SetActive(false);
        }
    }
}
