/*
 * A modal dialog for a competition timed event that shows the event's header, icon, countdown and
 * the player's resource amount, and offers cancel, retry and play choices that each dismiss it
 * with a UserAction. Configure has to run first. It stores the event, shows the previous amount,
 * and builds a paused sequence that brings in the player group and, when the amount grew, counts
 * it up to the current amount. The open sequence fires a callback that loads the general
 * description config and sets the resource icon and profile picture. Only after that load does it
 * play the paused sequence. A timer coroutine started in Configure refreshes the countdown and
 * dismisses with Retry once the event has expired.
 */
using System;
using System.Collections;
using DG.Tweening;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class TimedEventCompetitionNoConnectionDialogRoot : AnimatedModalSceneRoot<TimedEventCompetitionNoConnectionDialogRoot.UserAction>
    {
        public enum UserAction
        {
            Cancel,
            Retry,
            Play
        }

        public Button closeButton;
        public Button retryButton;
        public Button playButton;
        public Button infoButton;
        public Image eventIcon;
        public Image resourceIcon;
        public ImageCacheSpriteBehaviour profilePicture;
        public TextMeshProUGUI headerLabel;
        public TextMeshProUGUI timerLabel;
        public TextMeshProUGUI amountLabel;
        public CanvasGroup playerGroup;
        public CanvasGroup connectionGroup;
        public CanvasGroup playButtonGroup;
        public CanvasGroup retryButtonGroup;
        public Transform timerPanel;

        [Inject]
        protected CommandFactory _commandFactory;

        [Inject]
        protected ContentService _contentService;

        [Inject]
        protected TimedEventsContentModel _timedEventsContentModel;

        [Inject]
        protected FacebookModel _facebookModel;

        [Inject]
        protected IImageCacheService _imageCacheService;

        [Inject]
        protected IDateTimeService _dateTimeService;

        /// <summary>
        /// Set by Configure and read by the asset loader, the timer and the info button, so none of
        /// them can run before Configure.
        /// </summary>
        private CompetitionTimedEvent _timedEvent;

        /// <summary>
        /// Built paused in Configure and played by LoadAndAnimateAssetsRoutine, so the player group
        /// only animates in after its icon and picture are assigned.
        /// </summary>
        private Sequence _showAssetsSequence;

        public void Configure(
            CompetitionTimedEvent competitionTimedEvent,
            int previousResourceAmount,
            int currentResourceAmount)
        {
            _timedEvent = competitionTimedEvent;

            profilePicture.Configure(_imageCacheService);
            // Shows the old amount first, so the count-up tween below starts from the value
            // already on screen.
            SetResourceAmount(previousResourceAmount);
            
            headerLabel.text = LocalizationHelpers.GetTimedEventOverviewTitle(competitionTimedEvent.config.contentId);
            var timedEventBasicThemeConfig = _timedEventsContentModel.GetBasicThemeDescriptionConfig(_timedEvent.Type, _timedEvent.config.contentId);
            eventIcon.sprite = timedEventBasicThemeConfig.roundIcon;

            _showAssetsSequence = TweenFactory.UISequence().Pause();
            // From() plays toward the current values, so the group fades in from transparent.
            _showAssetsSequence.Insert(0f, playerGroup.DOFade(0f, 0.3f).From());
            // From(true) makes the offset relative: the group rises from 50 units below its
            // resting position.
            _showAssetsSequence.Insert(0f, playerGroup.transform.DOLocalMoveY(-50f, 0.3f).From(true));
            
            // The count-up is added only when the amount increased. For previous 3 and current 7,
            // the label steps 3 to 7 over 0.5 seconds after the fade. An equal or lower current
            // amount leaves the previous amount displayed.
            if (previousResourceAmount < currentResourceAmount)
            {
                _showAssetsSequence.Append(DOTween.To(() => previousResourceAmount, SetResourceAmount, currentResourceAmount, 0.5f).SetEase(Ease.Linear));
            }
            
            // Starts as soon as Configure runs, before the open animation, so the label is filled
            // from the first frame.
            StartCoroutine(UpdateTimerRoutine());
        }
        
        protected void Start()
        {   
            closeButton.AddClickListener(HandleCloseButton);
            retryButton.AddClickListener(HandleRetryButton);
            playButton.AddClickListener(HandlePlayButton);
            infoButton.AddClickListener(HandleInfoButton);
        }
        
        protected override Sequence CreateOpenSequence()
        {
            var sequence = base.CreateOpenSequence();
            // The callback at time 0 starts the asynchronous asset load as the dialog begins
            // opening, in parallel with the staggered animations below.
            sequence.InsertCallback(0f, StartLoadAndAnimateAssetsRoutine);
            // Offsets of 0.1, 0.2, 0.3 and 0.35 seconds stagger the connection group, timer panel
            // and both button groups so they enter one after another.
            sequence.Insert(0.1f, connectionGroup.DOFade(0f, 0.3f).From());
            sequence.Insert(0.1f, connectionGroup.transform.DOLocalMoveY(-50f, 0.3f).From(true));
            sequence.Insert(0.2f, timerPanel.DOScale(0f, 0.3f).From().SetEase(Ease.OutBack));
            sequence.Insert(0.3f, playButtonGroup.DOFade(0f, 0.3f).From());
            sequence.Insert(0.3f, playButtonGroup.transform.DOLocalMoveY(-150f, 0.3f).From(true));
            sequence.Insert(0.35f, retryButtonGroup.DOFade(0f, 0.3f).From());
            sequence.Insert(0.35f, retryButtonGroup.transform.DOLocalMoveY(-150f, 0.3f).From(true));
            
            return sequence;
        }

        private void StartLoadAndAnimateAssetsRoutine()
        {
            this.StartCoroutine(LoadAndAnimateAssetsRoutine());
        }

        private IEnumerator LoadAndAnimateAssetsRoutine()
        {
            // The load is keyed by the event's contentId, and the coroutine waits on it before
            // touching any sprite.
            var loadGeneralOperation = _contentService.GetTimedEventContentLoader().LoadCompetitionGeneralDescriptionConfig(_timedEvent.config.contentId);
            yield return loadGeneralOperation.Await();
            var generalDescriptionConfig = loadGeneralOperation.GetResult();
            resourceIcon.sprite = generalDescriptionConfig.resourceSprite;
                
            // A linked Facebook player gets their own picture via an image id. Otherwise the
            // placeholder picture from the loaded config is used.
            if (_facebookModel.playerData != null)
                profilePicture.ImageId = FacebookController.GetFBImageId(_facebookModel.playerData.UserId);
            else
                profilePicture.image.sprite = generalDescriptionConfig.playerProfilePicture;
            
            _showAssetsSequence.Play();
        }
        
        private void HandleInfoButton()
        {
            _commandFactory
                .Get<ShowModalDialogCommand<TimedEventCompetitionHowToPlayDialogRoot>>()
                .ExecuteAsync(root =>
                    {
                        root.Configure(_timedEvent, TimedEventCompetitionHowToPlayDialogRoot.Tutorial.HowToCollect);
                    }
                );
        }

        private void HandleCloseButton()
        {
            Dismiss(UserAction.Cancel);
        }
        
        private void HandleRetryButton()
        {
            Dismiss(UserAction.Retry);
        }

        private void HandlePlayButton()
        {
            Dismiss(UserAction.Play);
        }

        protected override bool HandleBackButton()
        {
            Dismiss(UserAction.Cancel);
            return true;
        }

        private IEnumerator UpdateTimerRoutine()
        {
            // One wait object is reused for every quarter-second tick instead of allocating a new
            // one each loop.
            var waitTime = new ReusableWaitForSecondsRealtime(0.25f);
            
            while (true)
            {
                var serverTime = _dateTimeService.Now(DateTimeType.Server);
                var timeLeft = _timedEvent.TimeLeft(serverTime);
                // ToLabelText is given ForceLevel.Hours for the remaining time.
                timerLabel.text = timeLeft.ToLabelText(TimeSpanExtensions.ForceLevel.Hours);

                // Expiry leads to Retry, not Cancel, so the caller is sent back to try again when
                // the event has run out.
                if (_timedEvent.IsExpired(serverTime))
                {
                    Dismiss(UserAction.Retry);
                }
                
                yield return waitTime;
            }
        }
        
        /// <summary>
        /// Takes an int so it can serve both as the initial setter and as the DOTween setter during
        /// the count-up.
        /// </summary>
        private void SetResourceAmount(int amount) 
        {
            amountLabel.text = L.Format(LocaKeys.GENERAL_x_label, L.FormatNumber(amount));
        }
    }
}
