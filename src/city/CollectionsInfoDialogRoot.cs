/*
 * Info modal that reveals three steps in a staggered sequence. Setup builds the reveal sequence in
 * a paused state, and the CreateOpenSequence override appends a callback that plays it once the
 * base open animation finishes. Setup must therefore run before that callback fires. The close and
 * OK buttons dismiss the modal with Cancel and Ok respectively.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CollectionsInfoDialogRoot : AnimatedModalSceneRoot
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

        private Sequence _openSequence;

        public override void OnPostConstruct()
        {
            closeButton.AddClickListener(HandleCloseButtonClicked);
            okButton.AddClickListener(HandleOkButtonClicked);
        }

        protected override Sequence CreateOpenSequence()
        {
            Sequence seq = base.CreateOpenSequence();
            seq.AppendCallback(() =>
            {
                _openSequence.Play();
            });
            return seq;
        }
        
        public void Setup()
        {
            CreateInfoDialogOpenSequence();
        }

        private void CreateInfoDialogOpenSequence()
        {
            _openSequence = TweenFactory.UISequence();
            
            // Each From() tween animates from the given value to the element's current layout:
            // badges scale up from 0, images slide in from 100 units to the right and fade in from
            // 0. The three steps start at 0, 0.5 and 1.0 s, and each label follows its image 0.1 s
            // later.
            _openSequence.Insert(0f, stepBadge1.DOScale(0, 0.2f).From().SetEase(Ease.OutBack));
            _openSequence.Insert(0f, stepImage1.transform.DOLocalMoveX(100, 0.3f).SetRelative().From());
            _openSequence.Insert(0f, stepImage1.DOFade(0, 0.3f).From());
            _openSequence.Insert(.1f, stepImage1Label.transform.DOLocalMoveX(100, 0.3f).SetRelative().From());
            // The label's alpha is tweened through a getter and setter pair, so the text fades in
            // from 0 to its current alpha.
            _openSequence.Insert(.1f, DOTween.To(()=>stepImage1Label.alpha, a => stepImage1Label.alpha = a, 0,
                    .3f)
                .From());
            
            _openSequence.Insert(.5f, stepBadge2.transform.DOScale(0, 0.2f).From().SetEase(Ease.OutBack));
            _openSequence.Insert(.5f, stepImage2.transform.DOLocalMoveX(100, 0.3f).SetRelative().From());
            _openSequence.Insert(.5f, stepImage2.DOFade(0, 0.3f).From());
            _openSequence.Insert(.6f, stepImage2Label.transform.DOLocalMoveX(100, 0.3f).SetRelative().From());
            _openSequence.Insert(.6f, DOTween.To(()=>stepImage2Label.alpha, a => stepImage2Label.alpha = a, 0,
                    .3f)
                .From());
            
            _openSequence.Insert(1f, stepBadge3.transform.DOScale(0, 0.2f).From().SetEase(Ease.OutBack));
            _openSequence.Insert(1f, stepImage3.transform.DOLocalMoveX(100, 0.3f).SetRelative().From());
            _openSequence.Insert(1f, stepImage3.DOFade(0, 0.3f).From());
            _openSequence.Insert(1.1f, stepImage3Label.transform.DOLocalMoveX(100, 0.3f).SetRelative().From());
            _openSequence.Insert(1.1f, DOTween.To(()=>stepImage3Label.alpha, a => stepImage3Label.alpha = a, 0,
                    .3f)
                .From());
            
            // Paused so the reveal starts only when the open sequence's callback calls Play.
            _openSequence.Pause();
        }

        private void HandleCloseButtonClicked()
        {
            Dismiss(DefaultModalUserAction.Cancel);
        }

        private void HandleOkButtonClicked()
        {
            Dismiss(DefaultModalUserAction.Ok);
        }
    }
}
