/*
 * Plays a three-step info animation after the modal's own open animation and closes the dialog
 * through two buttons. Configure builds a paused, staggered reveal of badges, images and labels.
 * The inherited open sequence then starts it once its own tweens finish, so Configure has to run
 * before the dialog opens. Close dismisses as Cancel and OK dismisses as Ok.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class GameplayResultAdWheelInfoDialogRoot : AnimatedModalSceneRoot
    {
        public Button closeButton;
        public Button okButton;
        public Transform stepBadge1;
        public Transform stepBadge2;
        public Transform stepBadge3;
        public CanvasGroup stepImage1;
        public CanvasGroup stepImage2;
        public CanvasGroup stepImage3;
        public TextMeshProUGUI stepImage1Label;
        public TextMeshProUGUI stepImage2Label;
        public TextMeshProUGUI stepImage3Label;
        /// <summary>
        /// Built by Configure and paused until the end of the base open sequence; it stays null
        /// until Configure runs.
        /// </summary>
        Sequence _openSequence;

        public override void OnPostConstruct()
        {
            closeButton.AddClickListener(HandleCloseButtonClicked);
            okButton.AddClickListener(HandleOkButtonClicked);
        }

        protected override Sequence CreateOpenSequence()
        {
            var result = base.CreateOpenSequence();
            // AppendCallback fires after every tween already queued in the base sequence, so the
            // step reveal starts only once the modal has finished appearing.
            result.AppendCallback(() => _openSequence.Play());
            return result;
        }

        public void Configure()
        {
            CreateInfoDialogOpenSequence();
        }

        void CreateInfoDialogOpenSequence()
        {
            _openSequence = TweenFactory.UISequence();
            // From() tweens from the given value back to the current one, so each badge grows from
            // zero to its scene scale, with OutBack overshooting briefly.
            _openSequence.Insert(0f, stepBadge1.DOScale(0f, 0.2f).From().SetEase(Ease.OutBack));
            // From(true) makes 100 an offset, so each image starts 100 units to the right of its
            // local X and slides back into place.
            _openSequence.Insert(0f, stepImage1.transform.DOLocalMoveX(100f, 0.3f).From(true));
            _openSequence.Insert(0f, stepImage1.DOFade(0f, 0.3f).From());
            _openSequence.Insert(0.1f, stepImage1Label.transform.DOLocalMoveX(100f, 0.3f).From(true));
            // The label's alpha is faded in from 0 through a generic getter/setter tween.
            _openSequence.Insert(0.1f, DOTween.To(() => stepImage1Label.alpha, (a) => stepImage1Label.alpha = a, 0f, 0.3f).From());
            // Each step starts 0.5 s after the previous one, and its label follows 0.1 s after its
            // image; the last tweens start at 1.1 s and end at 1.4 s.
            _openSequence.Insert(0.5f, stepBadge2.transform.DOScale(0f, 0.2f).From().SetEase(Ease.OutBack));
            _openSequence.Insert(0.5f, stepImage2.transform.DOLocalMoveX(100f, 0.3f).From(true));
            _openSequence.Insert(0.5f, stepImage2.DOFade(0f, 0.3f).From());
            _openSequence.Insert(0.6f, stepImage2Label.transform.DOLocalMoveX(100f, 0.3f).From(true));
            _openSequence.Insert(0.6f, DOTween.To(() => stepImage2Label.alpha, (a) => stepImage2Label.alpha = a, 0f, 0.3f).From());
            _openSequence.Insert(1f, stepBadge3.transform.DOScale(0f, 0.2f).From().SetEase(Ease.OutBack));
            _openSequence.Insert(1f, stepImage3.transform.DOLocalMoveX(100f, 0.3f).From(true));
            _openSequence.Insert(1f, stepImage3.DOFade(0f, 0.3f).From());
            _openSequence.Insert(1.1f, stepImage3Label.transform.DOLocalMoveX(100f, 0.3f).From(true));
            _openSequence.Insert(1.1f, DOTween.To(() => stepImage3Label.alpha, (a) => stepImage3Label.alpha = a, 0f, 0.3f).From());
            // Paused so nothing runs until the open callback calls Play.
            _openSequence.Pause();
        }
        
        void HandleCloseButtonClicked()
        {
            Dismiss(DefaultModalUserAction.Cancel);
        }
        
        void HandleOkButtonClicked()
        {
            Dismiss(DefaultModalUserAction.Ok);
        }
    }
}
