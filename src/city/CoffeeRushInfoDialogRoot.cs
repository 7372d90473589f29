/*
 * Info dialog for the coffee rush, showing three steps and the tier 1 reward image. Configure sets
 * the reward sprite and builds a paused, staggered step animation. It has to run before the dialog
 * opens, because the base open sequence ends with a callback that plays _openSequence. The close
 * button dismisses with Cancel and the ok button with Ok.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;
using TMPro;



namespace fenlevio.city
{

    public class CoffeeRushInfoDialogRoot : AnimatedModalSceneRoot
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
        public Image rewardImage;
        public RewardItemDescriptionConfig rewardItemDescriptionConfig;

        private Sequence _openSequence;

        public override void OnPostConstruct() {
            closeButton.AddClickListener(HandleCloseButtonClicked);
            okButton.AddClickListener(HandleOkButtonClicked);
        }

        protected override Sequence CreateOpenSequence() {
            var sequence = base.CreateOpenSequence();
            // The callback is appended, so the step animation starts only after the base open
            // animation has finished.
            sequence.AppendCallback(() => { _openSequence.Play(); });
            return sequence;
        }
        
        public void Configure(RewardItemType tier1Reward) {
            var rewardConfig = rewardItemDescriptionConfig.GetDescriptionForRewardItemType(tier1Reward);
            rewardImage.sprite = rewardConfig.normalSprite;
            
            CreateInfoDialogOpenSequence();
        }

        /// <summary>
        /// Each step starts 0.5 s after the previous one, at 0, 0.5 and 1 s, and each label follows
        /// its image by 0.1 s. From() makes every tween run from the given value to the element's
        /// current value. Badges therefore grow from scale 0, and images and labels fade in from
        /// alpha 0. They also slide in from 100 local units to the right, since From(true) makes
        /// the x offset relative to the layout position.
        /// </summary>
        void CreateInfoDialogOpenSequence() {
            _openSequence = TweenFactory.UISequence();

            _openSequence.Insert(0, stepBadge1.DOScale(0, 0.2f).From().SetEase(Ease.OutBack));
            _openSequence.Insert(0, stepImage1.transform.DOLocalMoveX(100, 0.3f).From(true));
            _openSequence.Insert(0, stepImage1.DOFade(0, 0.3f).From());
            _openSequence.Insert(0.1f, stepImage1Label.transform.DOLocalMoveX(100, 0.3f).From(true));
            // TextMeshPro alpha is tweened through a getter and setter pair, from 0 back to the
            // label's current alpha.
            _openSequence.Insert(0.1f, DOTween.To(() => stepImage1Label.alpha, a => stepImage1Label.alpha = a, 0, 0.3f).From());


            _openSequence.Insert(0.5f, stepBadge2.transform.DOScale(0, 0.2f).From().SetEase(Ease.OutBack));
            _openSequence.Insert(0.5f, stepImage2.transform.DOLocalMoveX(100, 0.3f).From(true));
            _openSequence.Insert(0.5f, stepImage2.DOFade(0, 0.3f).From());
            _openSequence.Insert(0.6f, stepImage2Label.transform.DOLocalMoveX(100, 0.3f).From(true));
            _openSequence.Insert(0.6f, DOTween.To(() => stepImage2Label.alpha, a => stepImage2Label.alpha = a, 0, 0.3f).From());

            _openSequence.Insert(1f, stepBadge3.transform.DOScale(0, 0.2f).From().SetEase(Ease.OutBack));
            _openSequence.Insert(1f, stepImage3.transform.DOLocalMoveX(100, 0.3f).From(true));
            _openSequence.Insert(1f, stepImage3.DOFade(0, 0.3f).From());
            _openSequence.Insert(1.1f, stepImage3Label.transform.DOLocalMoveX(100, 0.3f).From(true));
            _openSequence.Insert(1.1f, DOTween.To(() => stepImage3Label.alpha, a => stepImage3Label.alpha = a, 0, 0.3f).From());

            // Kept paused until the open sequence callback plays it.
            _openSequence.Pause();
        }

        void HandleCloseButtonClicked() {
            Dismiss(DefaultModalUserAction.Cancel);
        }

        void HandleOkButtonClicked() {
            Dismiss(DefaultModalUserAction.Ok);
        }
    }
}
