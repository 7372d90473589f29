/*
 * Adds an unfolding panel effect to the animated modal open: the background image grows from a
 * thin strip to full size, and the content fades in once the panel is mostly open. Closing,
 * suspending and resuming use the inherited animations.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.foundation
{
    public abstract class AnimatedUnfoldingModalSceneRoot<TUserAction> : AnimatedModalSceneRoot<TUserAction>
    {
        public Image popupBackground;
        public CanvasGroup contentCanvasGroup;
        protected const float CONTENT_START_TIME = 0.2f;

        /// <summary>
        /// The target size and y position are read before the height is forced to 100. Example with
        /// a background 600 tall at y 0: within 0.1 seconds it reaches height 300 at y 150, then
        /// over 0.2 seconds, with overshoot, it returns to 600 at y 0.
        /// </summary>
        protected override Sequence CreateOpenSequence()
        {
            var backgroundSize = popupBackground.rectTransform.sizeDelta;
            var backgroundLocalPosY = popupBackground.rectTransform.localPosition.y;
            popupBackground.rectTransform.sizeDelta = new Vector2(popupBackground.rectTransform.sizeDelta.x, 100f);

            return TweenFactory.UISequence()
                .SetRecyclable()
                .SetAutoKill()
                .InsertCallback(0f, () =>
                {
                    AudioEngine.Instance.PlaySFX(Sounds.UI.MENU_OPEN);
                })
                .Insert(0f, CreateOpenContentSequence())
                .Insert(0f, popupBackground.rectTransform.DOSizeDelta(new Vector2(backgroundSize.x, backgroundSize.y * 0.5f), 0.1f))
                .Insert(0f, popupBackground.rectTransform.DOLocalMoveY(backgroundLocalPosY + backgroundSize.y * 0.25f, 0.1f))
                .Insert(0.1f, popupBackground.rectTransform.DOSizeDelta(new Vector2(backgroundSize.x, backgroundSize.y), CONTENT_START_TIME).SetEase(Ease.OutBack))
                .Insert(0.1f, popupBackground.rectTransform.DOLocalMoveY(backgroundLocalPosY, CONTENT_START_TIME).SetEase(Ease.OutBack));
        }

        /// <summary>
        /// The content fades from zero to its current alpha between 0.2 and 0.4 seconds into the
        /// open sequence, because it is inserted at time 0 there.
        /// </summary>
        protected virtual Sequence CreateOpenContentSequence()
        {
            return TweenFactory.UISequence()
                .Insert(CONTENT_START_TIME, contentCanvasGroup.DOFade(0f, CONTENT_START_TIME).From());
        }
    }
}
