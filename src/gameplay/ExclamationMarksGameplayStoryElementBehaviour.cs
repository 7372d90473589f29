/*
 * Shows and hides a group of exclamation marks. Activation makes every mark transparent, fades all
 * of them in together over 0.3 s, and builds one endless sequence in which each mark hops,
 * staggered by 0.1 s per mark. Deactivation fades all marks out, then kills the hop loop and
 * disables the object, but only if no new activation replaced that loop during the fade. Fade
 * sequences are not stored, so a show and a hide can run at the same time; only the hop loop is
 * compared.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class ExclamationMarksGameplayStoryElementBehaviour : GameplayStoryElementBehaviour
    {
        public List<SpriteShadowPair> exclamationMarks;
        
        private Sequence _sequence;

        private const float JUMP_FX_LOOP_DELAY = 3f;
        /// <summary>
        /// Each hop rises in 0.15 s and falls back in 0.3 s with a bouncing ease, after a 3 s wait
        /// at the start of each loop cycle.
        /// </summary>
        private const float JUMP_FX_SPEED = 0.15f;

        public override void ApplyTransformConfig(TransformConfig transformConfig)
        {
            transformConfig.ApplyTo(transform);
            
            for (int i = 0; i < exclamationMarks.Count; i++)
            {
                exclamationMarks[i].AdjustShadow();
            }
        }

        public override IEnumerator ActivateRoutine()
        {
            if (_sequence != null)
            {
                _sequence.Kill();
            }

            gameObject.SetActive(true);

            Color clearColor = new Color(1f, 1f, 1f, 0f);

            _sequence = TweenFactory.GameplaySequence().SetLoops(-1);
            for (int i = 0; i < exclamationMarks.Count; i++)
            {
                // Worked stagger: with three marks, hops start at 3.0 s, 3.1 s and 3.2 s into each
                // cycle.
                AddJumpToSequence(exclamationMarks[i], i * 0.1f);
                exclamationMarks[i].sprite.color = clearColor;
                exclamationMarks[i].shadow.color = clearColor;
            }

            Sequence fadeSequence = TweenFactory.GameplaySequence().SetAutoKill().SetRecyclable();
            for (int i = 0; i < exclamationMarks.Count; i++)
            {
                fadeSequence.Insert(0f, exclamationMarks[i].sprite.DOFade(1f, 0.3f)).Insert(0f, exclamationMarks[i].shadow.DOFade(1f, 0.3f));
            }
            yield return fadeSequence.WaitForCompletion();
        }
        
        public override IEnumerator DeactivateRoutine()
        {
            // The loop is captured here so that, after the fade, the routine can tell whether
            // ActivateRoutine replaced it in the meantime.
            Sequence jumpSequence = _sequence;
            Sequence fadeSequence = TweenFactory.GameplaySequence().SetAutoKill().SetRecyclable();
            for (int i = 0; i < exclamationMarks.Count; i++)
            {
                fadeSequence.Insert(0f, exclamationMarks[i].sprite.DOFade(0f, 0.3f)).Insert(0f, exclamationMarks[i].shadow.DOFade(0f, 0.3f));
            }
            yield return fadeSequence.WaitForCompletion();
            // A show started during the fade-out keeps the marks shown.
            if (_sequence != jumpSequence)
            {
                yield break;
            }

            _sequence.Kill();
            gameObject.SetActive(false);
        }

        private void AddJumpToSequence(SpriteShadowPair pair, float delay)
        {
            Vector3 jumpOrigin = pair.sprite.transform.localPosition;
            // The sprite and the shadow each rise 0.3 units along their own rotated up axis, so
            // the two hop in step.
            Vector3 jumpTarget = jumpOrigin + pair.sprite.transform.localRotation * Vector3.up * 0.3f;

            Vector3 jumpOriginShadow = pair.shadow.transform.localPosition;
            Vector3 jumpTargetShadow = jumpOriginShadow + pair.shadow.transform.localRotation * Vector3.up * 0.3f;
                
            _sequence.Insert(JUMP_FX_LOOP_DELAY + delay, pair.sprite.transform.DOLocalMove(jumpTarget , JUMP_FX_SPEED));
            _sequence.Insert(JUMP_FX_LOOP_DELAY + delay + JUMP_FX_SPEED, pair.sprite.transform.DOLocalMove(jumpOrigin, 0.3f).SetEase(Ease.OutBounce));

            _sequence.Insert(JUMP_FX_LOOP_DELAY + delay, pair.shadow.transform.DOLocalMove(jumpTargetShadow , JUMP_FX_SPEED));
            _sequence.Insert(JUMP_FX_LOOP_DELAY + delay + JUMP_FX_SPEED, pair.shadow.transform.DOLocalMove(jumpOriginShadow, 0.3f).SetEase(Ease.OutBounce));
        }
    }
}
