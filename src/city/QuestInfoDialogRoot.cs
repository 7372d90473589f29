/*
 * Shows a modal dialog that explains quests in three illustrated steps and states how much quest
 * progress the jackpot needs. OnPostConstruct wires the two buttons and fills the jackpot label
 * from QuestConfig. Setup builds a paused, staggered intro tween for the three steps.
 * CreateOpenSequence appends a callback that plays that tween once the base open animation ends,
 * so Setup must run before the dialog opens. Either button closes the dialog, with a different
 * user action for each.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class QuestInfoDialogRoot : AnimatedModalSceneRoot
    {
        [Inject] protected ConfigService _configService;
        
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
        public TextMeshProUGUI jackpotNeededAmountLabel;
        
        private Sequence _openSequence;
        
        public override void OnPostConstruct()
        {
            closeButton.AddClickListener(HandleCloseButtonClicked);
            okButton.AddClickListener(HandleOkButtonClicked);

            var questConfig = _configService.GetConfig<QuestConfig>();
            var neededAmount = questConfig.GetNeededAmountForJackpot();
            // The needed amount is passed as both arguments of the x-of-y format, so both numbers
            // in the label show the jackpot target.
            jackpotNeededAmountLabel.text = L.Format(LocaKeys.GENERAL_x_of_y_label, L.FormatNumber(neededAmount), L.FormatNumber(neededAmount));
        }

        protected override Sequence CreateOpenSequence()
        {
            var sequence = base.CreateOpenSequence();
            // The callback reads _openSequence when it fires, so Setup must have built it by the
            // time the base open animation finishes.
            sequence.AppendCallback(() => _openSequence.Play());
            return sequence;
        }

        public void Setup()
        {
            CreateInfoDialogOpenSequence();
        }


        /// <summary>
        /// Steps start at 0s, 0.5s and 1.0s. Each label follows its image by 0.1s. The last label
        /// ends at 1.1 + 0.3 = 1.4s.
        /// </summary>
        private void CreateInfoDialogOpenSequence()
        {
            _openSequence = TweenFactory.UISequence();

            // From() plays the tween from the given value back to the element's current value, so
            // the badge grows from zero scale with an overshoot ease.
            _openSequence.Insert(0f, stepBadge1.DOScale(0f, 0.2f).From().SetEase(Ease.OutBack));
            // From(true) treats 100 as an offset, so the image slides left from 100 units right of
            // its resting local X.
            _openSequence.Insert(0f, stepImage1.transform.DOLocalMoveX(100f, 0.3f).From(true));
            _openSequence.Insert(0f, stepImage1.DOFade(0f, 0.3f).From());
            _openSequence.Insert(0.1f, stepImage1Label.transform.DOLocalMoveX(100f, 0.3f).From(true));
            // TextMeshProUGUI alpha has no shortcut tween here, so a generic getter/setter tween
            // fades the label in from 0.
            _openSequence.Insert(0.1f, DOTween.To(() => stepImage1Label.alpha, a => stepImage1Label.alpha = a, 0f, 0.3f).From());

            _openSequence.Insert(0.5f, stepBadge2.transform.DOScale(0f, 0.2f).From().SetEase(Ease.OutBack));
            _openSequence.Insert(0.5f, stepImage2.transform.DOLocalMoveX(100f, 0.3f).From(true));
            _openSequence.Insert(0.5f, stepImage2.DOFade(0f, 0.3f).From());
            _openSequence.Insert(0.6f, stepImage2Label.transform.DOLocalMoveX(100f, 0.3f).From(true));
            _openSequence.Insert(0.6f, DOTween.To(() => stepImage2Label.alpha, a => stepImage2Label.alpha = a, 0f, 0.3f).From());

            _openSequence.Insert(1f, stepBadge3.transform.DOScale(0f, 0.2f).From().SetEase(Ease.OutBack));
            _openSequence.Insert(1f, stepImage3.transform.DOLocalMoveX(100f, 0.3f).From(true));
            _openSequence.Insert(1f, stepImage3.DOFade(0f, 0.3f).From());
            _openSequence.Insert(1.1f, stepImage3Label.transform.DOLocalMoveX(100f, 0.3f).From(true));
            _openSequence.Insert(1.1f, DOTween.To(() => stepImage3Label.alpha, a => stepImage3Label.alpha = a, 0f, 0.3f).From());


            // Paused so the steps wait at their start values until CreateOpenSequence's callback
            // plays the tween.
            _openSequence.Pause();
        }


        private void HandleCloseButtonClicked()
        {
            // Close and OK both dismiss the dialog but report Cancel and Ok respectively.
            Dismiss(DefaultModalUserAction.Cancel);
        }

        private void HandleOkButtonClicked()
        {
            Dismiss(DefaultModalUserAction.Ok);
        }
    }
}
