/*
 * Base overlay modal for tutorial screens. It fades its canvas group in on open and out on close,
 * and dismisses itself when the optional continue button is clicked. Subclasses can change the
 * click response or either fade sequence.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class TutorialModalSceneRoot : ModalSceneRoot
    {
        public CanvasGroup canvasGroup;

        public Button continueButton;

        public TutorialModalSceneRoot ()
        {
        }

        public override ModalSceneType ModalSceneType
        {
            get
            {
                return ModalSceneType.Overlay;
            }
        }

        public override void OnPostConstruct ()
        {
            if (continueButton != null)
            {
                // The button may be unassigned, in which case it gives no click-to-dismiss.
                continueButton.AddClickListener(HandleContinueButtonClicked);
            }
        }

        /// <summary>
        /// Calls to this method are compiled in only when the SPIRIT_BUBBLES_CI symbol is defined.
        /// </summary>
        [System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
        public void CI_HandleContinueButtonClick ()
        {
            HandleContinueButtonClicked();
        }

        protected virtual void HandleContinueButtonClicked ()
        {
            Dismiss();
        }

        protected override IEnumerator OpenRoutine ()
        {
            // Alpha is set to zero first, so the 0.3-second fade always runs from 0 to 1.
            canvasGroup.alpha = 0.0f;
            yield return CreateOpenSequence().WaitForCompletion();
        }

        protected override IEnumerator CloseRoutine ()
        {
            yield return CreateCloseSequence().WaitForCompletion();
        }

        protected virtual Sequence CreateOpenSequence ()
        {
            // SetUpdate(true) runs the tween on unscaled time, so it still plays while
            // Time.timeScale is zero.
            return TweenFactory.UISequence().SetRecyclable(true).SetAutoKill(true).SetUpdate(true).Insert(0.0f, canvasGroup.DOFade(1.0f, 0.3f));
        }

        protected virtual Sequence CreateCloseSequence ()
        {
            return TweenFactory.UISequence().SetRecyclable(true).SetAutoKill(true).SetUpdate(true).Insert(0.0f, canvasGroup.DOFade(0.0f, 0.3f));
        }
    }
}
