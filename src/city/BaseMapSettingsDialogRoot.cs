/*
 * Modal settings dialog that slides in from the left and closes by dismissing with an Action
 * saying how it was closed. The system back handler and the on-screen back button both report
 * BackButton, so callers cannot tell them apart; a tap on empty space reports EmptySpaceTapped.
 * The four sequence factories supply the open, close, suspend and resume animations.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace fenlevio.city
{
    using application;
    using foundation;

    public class BaseMapSettingsDialogRoot : AnimatedModalSceneRoot<BaseMapSettingsDialogRoot.Action>
    {
        public enum Action
        {
            EmptySpaceTapped,
            BackButton,
        }

        public Button backButton;
        public Button emptySpaceButton;

        public override void OnPostConstruct()
        {
            backButton.AddClickListener(HandleBackButtonPressed);
            emptySpaceButton.AddClickListener(HandleEmptySpaceButtonPressed);
        }

        protected override bool HandleBackButton()
        {
            Dismiss(Action.BackButton);

            return true;
        }

        void HandleBackButtonPressed()
        {
            Dismiss(Action.BackButton);
        }

        void HandleEmptySpaceButtonPressed()
        {
            Dismiss(Action.EmptySpaceTapped);
        }

        protected override Sequence CreateOpenSequence()
        {
            // From() plays the slide from x -1500 to the panel's current position over 0.3 s, with
            // the menu sound at the start.
            return TweenFactory.UISequence()
                .SetRecyclable(true)
                .SetAutoKill(true)
                .Insert(0f, canvasGroup.transform.DOLocalMoveX(-1500f, 0.3f).From())
                .InsertCallback(0f, () =>
                {
                    AudioEngine.Instance.PlaySFX(Sounds.UI.MENU_OPEN);
                });
        }

        protected override Sequence CreateCloseSequence()
        {
            // Slides back out to x -1500 in 0.2 s, faster than the opening slide.
            return TweenFactory.UISequence()
                .SetRecyclable(true)
                .SetAutoKill(true)
                .Insert(0f, canvasGroup.transform.DOLocalMoveX(-1500f, 0.2f));
        }

        protected override Sequence CreateSuspendSequence()
        {
            // Interaction is cut at time 0, before the 0.05 s fade and slide finish, so the panel
            // takes no taps while it leaves.
            return TweenFactory.UISequence()
                .SetRecyclable(true)
                .SetAutoKill(true)
                .Insert(0f, canvasGroup.DOFade(0f, 0.05f))
                .Insert(0f, canvasGroup.transform.DOLocalMoveX(-1500, 0.05f))
                .InsertCallback(0f, () =>
                {
                    canvasGroup.interactable = false;
                    canvasGroup.blocksRaycasts = false;
                });
        }

        protected override Sequence CreateResumeSequence()
        {
            // Waits 0.05 s, then fades in and slides to x 0 over 0.1 s. Input returns at 0.15 s,
            // exactly when both tweens end, so the panel must rest at x 0.
            return TweenFactory.UISequence()
                .SetRecyclable(true)
                .SetAutoKill(true)
                .Insert(0.05f, canvasGroup.DOFade(1f, 0.1f))
                .Insert(0.05f, canvasGroup.transform.DOLocalMoveX(0f, 0.1f))
                .InsertCallback(0.15f, () =>
                {
                    canvasGroup.interactable = true;
                    canvasGroup.blocksRaycasts = true;
                });
        }
    }
}
