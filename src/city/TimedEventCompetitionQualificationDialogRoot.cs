/*
 * A modal dialog that shows a player's progress toward a competition's qualification target, with
 * a counted-up amount label and fill bar, a countdown, and play, close and info buttons; it closes
 * with a Result. Configure has to be called before the dialog opens. It stores the Config, shows
 * the previous amount, wires the buttons, starts the timer and theme-loading coroutines, and hides
 * the debug qualify button. The open sequence staggers in the amount, description, timer and play
 * button. If the amount rose, it then counts from the previous to the current amount and dismisses
 * with ReachedGoal when the config marks the player as qualified. Theme images load on their own
 * and animate in once their sprites are set.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class TimedEventCompetitionQualificationDialogRoot : AnimatedModalSceneRoot<TimedEventCompetitionQualificationDialogRoot.Result>
    {
        /// <summary>
        /// Cancel comes from close, back or expiry; Play from the play button; ReachedGoal only
        /// from the end of the progress animation.
        /// </summary>
        public enum Result { Cancel, Play, ReachedGoal }

        /// <summary>
        /// Supplied whole by the caller. isQualified is not derived from the amounts here, so the
        /// dialog trusts it as given.
        /// </summary>
        public struct Config
        {
            public CompetitionTimedEvent timedEvent;
            public int previousAmount;
            public int currentAmount;
            public int targetAmount;
            public bool isQualified;
            /// <summary>
            /// Must already be loaded, because Configure reads its resourceSprite straight away
            /// without waiting.
            /// </summary>
            public TimedEventCompetitionGeneralDescriptionConfig generalDescriptionConfig;
        }
        
        public TextMeshProUGUI amountLabel;
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI descriptionLabel;
        public TextMeshProUGUI timerLabel;
        public Image amountFill;

        public Button debugQualifyButton;
        public Button playButton;
        public Button closeButton;
        public Button infoButton;

        public UISpinner loadingSpinner;
        
        [Header("Asset bundled images")]
        public Image rabbit;
        public Image banner;
        public Image image;
        public Image resourceIcon;
        
        public CanvasGroup resourceAmountCanvasGroup;
        public Transform timerPanel;
        public CanvasGroup playButtonCanvasGroup;

        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected IDateTimeService _dateTimeService;

        [Inject]
        protected ContentService _contentService;

        [Inject]
        protected CommandFactory _commandFactory;

        /// <summary>
        /// Read later by the open sequence, the timer, the progress setter and the info button.
        /// </summary>
        private Config _config;

        public void Configure(Config config)
        {
            _config = config;
            
            resourceIcon.sprite = _config.generalDescriptionConfig.resourceSprite;
            
            // Starts the label and fill at the previous amount, so the count-up in the open
            // sequence begins from what is shown.
            SetFloatAmount(_config.previousAmount);
            titleLabel.text = LocalizationHelpers.GetTimedEventCompetitionQualificationTitle(_config.timedEvent);
            // The description embeds the raw target amount.
            descriptionLabel.text = L.Format(LocaKeys.EVENT_competition_qualifying_description, _config.targetAmount);

            playButton.AddClickListener(HandlePlayButton);
            closeButton.AddClickListener(HandleCloseButton);
            infoButton.AddClickListener(HandleInfoButton);
            
            StartCoroutine(UpdateRemainingTimeRoutine());
            StartCoroutine(LoadAndAnimateThemeImagesRoutine());
            
            // The debug button is always hidden here, whatever the Config holds.
            debugQualifyButton.gameObject.SetActive(false);
        }

        protected override Sequence CreateOpenSequence()
        {
            var sequence = base.CreateOpenSequence();
            sequence.Insert(0.2f, resourceAmountCanvasGroup.DOFade(0f, 0.3f).From());
            sequence.Insert(0.2f, resourceAmountCanvasGroup.transform.DOLocalMoveX(100f, 0.3f).From(true));
            // A TextMeshProUGUI has no canvas group, so its alpha is tweened directly through a
            // getter and setter.
            sequence.Insert(0.25f, DOTween.To(() => descriptionLabel.alpha, a => descriptionLabel.alpha = a, 0f, 0.3f).From());
            sequence.Insert(0.25f, descriptionLabel.transform.DOLocalMoveY(-50f, 0.3f).From(true));
            sequence.Insert(0.3f, timerPanel.transform.DOScaleX(0f, 0.3f).From().SetEase(Ease.OutBack));
            sequence.Insert(0.35f, playButtonCanvasGroup.DOFade(0f, 0.3f).From());
            sequence.Insert(0.35f, playButtonCanvasGroup.transform.DOLocalMoveY(-50f, 0.3f).From(true));
                
            // This reads _config, so it depends on Configure having run first. With no increase,
            // nothing is appended, and even a qualified player is not auto-dismissed with
            // ReachedGoal.
            if (_config.previousAmount < _config.currentAmount)
            {
                // The amounts are cast to float so the fill bar moves smoothly over 1.5 seconds
                // while the label shows whole numbers.
                sequence.Append(DOTween.To(() => (float)_config.previousAmount, SetFloatAmount, _config.currentAmount, 1.5f).SetEase(Ease.Linear));
                sequence.AppendCallback(HandleProgressAnimationComplete);
            }

            return sequence;
        }

        /// <summary>
        /// Example with target 20: an amount of 12.7 shows 12 of 20 and a fill of 0.635. An amount
        /// of 25 shows 25 of 20 but caps the fill at 1.
        /// </summary>
        private void SetFloatAmount(float amount)
        {
            amountLabel.text = L.Format(LocaKeys.GENERAL_x_of_y_label, 
                L.FormatNumber(Mathf.FloorToInt(amount)),
                L.FormatNumber(_config.targetAmount));
            
            // A zero target would divide by zero, so the fill is left unchanged and only a warning
            // is logged.
            if (_config.targetAmount > 0)
            {
                amountFill.fillAmount = Mathf.Min(1, amount / _config.targetAmount);
            }
            else
            {
                SBDebug.LogWarning("Suspicious target amount for the qualification: 0", null);
            }
        }

        private IEnumerator LoadAndAnimateThemeImagesRoutine()
        {
            // The theme animation is built and paused before the load, then played only after the
            // rabbit, banner and image sprites are assigned.
            var animationSequence = TweenFactory
                .UISequence()
                .Insert(0f, rabbit.DOFade(0f, 0.3f).From())
                .Insert(0f, rabbit.transform.DOLocalMoveY(-300f, 0.5f).From(true).SetEase(Ease.OutBack))
                .Insert(0f, banner.DOFade(0f, 0.3f).From())
                .Insert(0f, banner.transform.DOScaleX(0, 0.5f).From().SetEase(Ease.OutBack))
                .Insert(0f, image.DOFade(0f, 0.3f).From())
                .Insert(0f, image.transform.DOLocalMoveY(-50f, 0.3f).From(true))
                .Pause();

            // The theme config is keyed by the event's contentId and awaited inside this
            // coroutine, independently of the open sequence.
            var loadOperation = _contentService.GetTimedEventContentLoader().LoadCompetitionThemeDescriptionConfig(_config.timedEvent.config.contentId);
            yield return loadOperation.Await();

            var theme = loadOperation.GetResult();
            
            rabbit.sprite = theme.rabbit;
            banner.sprite = theme.banner;
            image.sprite = theme.qualificationImage;

            // The spinner stays visible until the theme animation finishes, not just until loading
            // ends.
            animationSequence.Play().OnComplete(() => loadingSpinner.gameObject.SetActive( false ));
        }

        private IEnumerator UpdateRemainingTimeRoutine()
        {
            // A single wait object is reused for each quarter-second refresh of the countdown.
            var waitTime = new ReusableWaitForSecondsRealtime(0.25f);
            
            while (true)
            {
                var serverTime = _dateTimeService.Now(DateTimeType.Server);
                var timeLeft = _config.timedEvent.TimeLeft(serverTime);
                timerLabel.text = timeLeft.ToLabelText(TimeSpanExtensions.ForceLevel.Hours);

                if (_config.timedEvent.IsExpired(serverTime))
                {
                    // Unlike the no-connection dialog, expiry here reports Cancel.
                    Dismiss(Result.Cancel);
                }
                
                yield return waitTime;
            }
        }

        private void HandleProgressAnimationComplete()
        {
            // Reached only after the count-up completes. A player who is not qualified stays in
            // the dialog to choose play or close.
            if (_config.isQualified)
            {
                Dismiss(Result.ReachedGoal);
            }
        }

        protected override bool HandleBackButton ()
        {
            Dismiss(Result.Cancel);
            return true;
        }

        private void HandleCloseButton()
        {
            Dismiss(Result.Cancel);
        }

        private void HandlePlayButton()
        {
            Dismiss(Result.Play);
        }

        private void HandleInfoButton()
        {
            // Opens the how-to-play dialog on its HowToCollect tutorial for the same event,
            // without dismissing this one.
            _commandFactory
                .Get<ShowModalDialogCommand<TimedEventCompetitionHowToPlayDialogRoot>>()
                .ExecuteAsync(root =>
                    {
                        root.Configure(_config.timedEvent, TimedEventCompetitionHowToPlayDialogRoot.Tutorial.HowToCollect);
                    }
                );
        }
    }

}
