/*
 * Shows a switching hinge's active or inactive state with two overlapping sprites and animates the
 * changes between them. SetupFromData snaps straight to a pose, while UpdateFromData animates to
 * it. Both first hide the sprites while the connected bubble's grid node has shell data. Each
 * transition sequence is built once, kept alive with auto-kill off, and restarted on every change.
 * Starting one transition completes the other if it is still playing, so the two never overlap.
 * Destroying hides both sprites and waits on the burst particles.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class SwitchingHingeVisualsBehaviour : MonoBehaviour
    {
        public SpriteRenderer activeSpriteRenderer;
        public SpriteRenderer inactiveSpriteRenderer;
        public ParticleSystem destroyParticleSystem;

        /// <summary>
        /// Each tween is reused across toggles and stays null until the first transition of its
        /// kind.
        /// </summary>
        private Tween _activationAnimation;
        private Tween _deactivationAnimation;

        public void SetupFromData(SwitchingHingeData data)
        {
            UpdateVisibilityForShelledState(data);

            if (data.isActive)
            {
                SetupForActiveState();
            }
            else
            {
                SetupForInactiveState();
            }
        }

        public void UpdateFromData(SwitchingHingeData data)
        {
            UpdateVisibilityForShelledState(data);
            
            if (data.isActive)
            {
                PlayActivationAnimation();
            }
            else
            {
                PlayDeactivationAnimation();
            }
        }

        public Coroutine PlayDestroyAnimation()
        {
            return StartCoroutine(PlayDestroyRoutine());
        }

        private void PlayActivationAnimation()
        {
            if (_deactivationAnimation != null && _deactivationAnimation.IsPlaying())
            {
                _deactivationAnimation.Complete();
            }

            if (_activationAnimation == null)
            {
                // The sprites are snapped to the inactive pose first, so that pose is the starting
                // point the sequence records and goes back to on every Restart.
                SetupForInactiveState();

                // The active sprite shrinks from 1.5 to 1 with a strong InBack overshoot and fades
                // in over the second 0.1 s. Over the same time, the inactive sprite shrinks to 0.5
                // and fades out.
                _activationAnimation =
                    TweenFactory.GameplaySequence()
                                .SetAutoKill(false)
                                .Insert(0, activeSpriteRenderer.transform.DOScale(1.0f, 0.2f)
                                                               .SetEase(Ease.InBack, 3.0f))
                                .Insert(0.1f, activeSpriteRenderer.DOFade(1.0f, 0.1f))
                                .Insert(0, inactiveSpriteRenderer.transform.DOScale(0.5f, 0.2f)
                                                                 .SetEase(Ease.InBack, 3.0f))
                                .Insert(0.1f, inactiveSpriteRenderer.DOFade(0.0f, 0.1f))
                                .Pause() as Sequence;
            }

            _activationAnimation?.Restart();
        }

        private void PlayDeactivationAnimation()
        {
            if (_activationAnimation != null && _activationAnimation.IsPlaying())
            {
                _activationAnimation.Complete();
            }

            if (_deactivationAnimation == null)
            {
                SetupForActiveState();

                // This is the reverse of activation. The active sprite grows to 1.5 and fades out,
                // and the inactive sprite returns to full size and opacity, all starting at time 0
                // with OutBack.
                _deactivationAnimation =
                    TweenFactory.GameplaySequence()
                                .SetAutoKill(false)
                                .Insert(0, activeSpriteRenderer.transform.DOScale(1.5f, 0.2f)
                                                                .SetEase(Ease.OutBack, 3.0f))
                                .Insert(0, activeSpriteRenderer.DOFade(0.0f, 0.1f))
                                .Insert(0, inactiveSpriteRenderer.transform.DOScale(1.0f, 0.2f)
                                                                 .SetEase(Ease.OutBack, 3.0f))
                                .Insert(0, inactiveSpriteRenderer.DOFade(1.0f, 0.1f))
                                .Pause() as Sequence;
            }

            _deactivationAnimation?.Restart();
        }

        private void SetupForActiveState()
        {
            // The active pose matches the end values of the activation sequence: the active sprite
            // is full size and opaque, and the inactive sprite is half size and transparent.
            activeSpriteRenderer.transform.localScale = Vector3.one;
            activeSpriteRenderer.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            inactiveSpriteRenderer.transform.localScale = Vector3.one * 0.5f;
            inactiveSpriteRenderer.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        }

        private void SetupForInactiveState()
        {
            // The inactive pose matches the end values of the deactivation sequence.
            activeSpriteRenderer.transform.localScale = Vector3.one * 1.5f;
            activeSpriteRenderer.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            inactiveSpriteRenderer.transform.localScale = Vector3.one;
            inactiveSpriteRenderer.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
        
        private void UpdateVisibilityForShelledState(SwitchingHingeData data)
        {
            // Both sprites are shown only when the connected bubble's grid node has no shell data.
            bool isVisible = data.connectedBubble.GridNodeData.shellData == null;

            activeSpriteRenderer.gameObject.SetActive(isVisible);
            inactiveSpriteRenderer.gameObject.SetActive(isVisible);
        }

        private IEnumerator PlayDestroyRoutine()
        {
            // PlayDestroyAnimation returns this coroutine, so a caller can yield until the
            // particle wait ends.
            activeSpriteRenderer.gameObject.SetActive(false);
            inactiveSpriteRenderer.gameObject.SetActive(false);
            destroyParticleSystem.Play();
            yield return new WaitForParticleSystem(destroyParticleSystem, true);
        }
    }
}
