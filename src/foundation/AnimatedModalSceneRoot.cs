/*
 * Gives modal scene roots a default animated look. Each open, suspend, resume and close routine
 * plays a DOTween sequence on the canvas group and waits for it to complete. The four routines are
 * sealed, so subclasses change the motion only by overriding the Create*Sequence methods.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.foundation
{

    public abstract class AnimatedModalSceneRoot<TUserAction> : ModalSceneRoot<TUserAction>
    {
        public CanvasGroup canvasGroup;

        /// <summary>
        /// Alpha stays at zero for one frame and is then set to one. The open tween then fades in
        /// from zero, so the first visible frame already belongs to the animation.
        /// </summary>
        protected sealed override IEnumerator OpenRoutine()
        {
            canvasGroup.alpha = 0f;
            yield return null;
            canvasGroup.alpha = 1f;
            yield return CreateOpenSequence().WaitForCompletion();
        }

        protected sealed override IEnumerator SuspendRoutine()
        {
            yield return null;
            yield return CreateSuspendSequence().WaitForCompletion();
        }

        protected sealed override IEnumerator ResumeRoutine()
        {
            yield return CreateResumeSequence().WaitForCompletion();
        }

        protected sealed override IEnumerator CloseRoutine()
        {
            yield return null;
            yield return CreateCloseSequence().WaitForCompletion();
        }

        /// <summary>
        /// From() runs each tween from the given value back to the current one. The panel fades in
        /// and drops from local y 500 to its placed position over 0.3 seconds, with an overshoot
        /// ease.
        /// </summary>
        protected virtual Sequence CreateOpenSequence()
        {
            return TweenFactory.UISequence()
                .SetRecyclable()
                .SetAutoKill()
                .Insert(0f, canvasGroup.DOFade(0f, 0.3f).From())
                .Insert(0f, canvasGroup.transform.DOLocalMoveY(500f, 0.3f).From().SetEase(Ease.OutBack))
                .InsertCallback(0f, () =>
                {
                    AudioEngine.Instance.PlaySFX(Sounds.UI.MENU_OPEN);
                });
        }

        protected virtual Sequence CreateCloseSequence()
        {
            return TweenFactory.UISequence()
                .SetRecyclable()
                .SetAutoKill()
                .Insert(0f, canvasGroup.DOFade(0f, 0.3f))
                .Insert(0f, canvasGroup.transform.DOLocalMoveY(500f, 0.3f).SetEase(Ease.InBack));
        }

        /// <summary>
        /// At the start of the 0.2 second fade and downward slide, interaction and raycasts are
        /// switched off, and the canvas world camera, if there is one, is disabled.
        /// </summary>
        protected virtual Sequence CreateSuspendSequence()
        {
            return TweenFactory.UISequence()
                .SetRecyclable()
                .SetAutoKill()
                .Insert(0f, canvasGroup.DOFade(0f, 0.2f))
                .Insert(0f, canvasGroup.transform.DOLocalMoveY(-500f, 0.2f))
                .InsertCallback(0f, () =>
                {
                    canvasGroup.interactable = false;
                    canvasGroup.blocksRaycasts = false;
                    if (canvas.worldCamera)
                        canvas.worldCamera.enabled = false;
                });
        }

        /// <summary>
        /// Re-enables the camera at once, then after 0.2 seconds fades in and slides back to local
        /// y 0 over 0.1 seconds. Interaction is restored at 0.3 seconds, when the motion ends.
        /// </summary>
        protected virtual Sequence CreateResumeSequence()
        {
            return TweenFactory.UISequence()
                .SetRecyclable()
                .SetAutoKill()
                .InsertCallback(0f, () =>
                {
                    if (canvas.worldCamera)
                        canvas.worldCamera.enabled = true;
                })
                .Insert(0.2f, canvasGroup.DOFade(1f, 0.1f))
                .Insert(0.2f, canvasGroup.transform.DOLocalMoveY(0f, 0.1f))
                .InsertCallback(0.3f, () =>
                {
                    canvasGroup.interactable = true;
                    canvasGroup.blocksRaycasts = true;
                });
        }
    }
}
