/*
 * Shows a modal with the player's final rank in a competition timed event, plus a tier-based
 * message, button text, reward box and profile art. Configure must run before the dialog opens: it
 * stores the event and rank, fills the labels and builds a paused tween sequence for the profile
 * assets. When the open sequence starts, its first callback launches a coroutine that loads the
 * theme and general description configs, assigns the sprites, then plays that paused sequence.
 * This way the profile assets animate in only after their sprites are set. The reward tier index
 * from the event drives the message, button text, rays, decoration and reward box.
 */
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class TimedEventCompetitionResultDialogRoot : AnimatedModalSceneRoot 
    {
        public Image eventIcon;
        public TextMeshProUGUI titleText;
        public Image profileDecoration;
        public ImageCacheSpriteBehaviour profilePicture;
        public Image profilePictureFrame;
        public Transform rays;
        public TextMeshProUGUI rankLabel;
        public TextMeshProUGUI messageLabel;
        public Image rewardBox;
        public TextMeshProUGUI buttonLabel;
        public Button okButton;
        public CanvasGroup okButtonGroup;

        [Inject]
        protected FacebookModel _facebookModel;

        [Inject]
        protected IImageCacheService _imageCacheService;

        [Inject]
        protected TimedEventsContentModel _timedEventsContentModel;

        [Inject]
        protected ContentService _contentService;

        /// <summary>
        /// Set by Configure and read later by the coroutine, so Configure has to run before the
        /// open sequence reaches its first callback.
        /// </summary>
        private CompetitionTimedEvent _timedEvent;

        private int _rank;

        /// <summary>
        /// Built paused in Configure and played only at the end of LoadAndAnimateAssetsRoutine, so
        /// these elements hold their start state until the loaded sprites are assigned.
        /// </summary>
        private Sequence _showAssetsSequence;

        public void Configure(CompetitionTimedEvent timedEvent, int rank)
        {
            _timedEvent = timedEvent;
            _rank = rank;

            // Configure profile picture
            profilePicture.Configure(_imageCacheService);

            // Configure rank labels
            rankLabel.text = L.Format(LocaKeys.GENERAL_rank_label, L.FormatNumber(rank));

            // Configure text strings & sprites that are configuration based
            SetUIBasedOnRank(rank);

            // Configure event icon
            var basicThemeDescriptionConfig = _timedEventsContentModel.GetBasicThemeDescriptionConfig(_timedEvent.Type, _timedEvent.config.contentId);
            eventIcon.sprite = basicThemeDescriptionConfig.roundIcon;

            // Build sequence to control animation of assets (loaded seperately)
            _showAssetsSequence = TweenFactory.UISequence().Pause();
            _showAssetsSequence.Insert(0.0f, profilePicture.transform.DOLocalMoveY(150f, 0.3f).From(true).SetEase(Ease.OutQuad));
            _showAssetsSequence.Insert(0.0f, profilePicture.image.DOFade(0.0f, 0.2f).From());
            _showAssetsSequence.Insert(0.0f, profilePictureFrame.DOFade(0.0f, 0.2f).From());
            _showAssetsSequence.Insert(0.2f, profileDecoration.transform.DOScaleX(0f, 0.3f).From().SetEase(Ease.OutQuad));
            _showAssetsSequence.Insert(0.3f, DOTween.To(() => rankLabel.alpha, a => rankLabel.alpha = a, 0f, 0.3f).From());
            _showAssetsSequence.Insert(0.3f, rankLabel.transform.DOLocalMoveY(-50f, 0.3f).From(true));
            _showAssetsSequence.Insert(0.3f, rays.DOScale(0f, 0.2f).From());
        }

        protected override void HandleAwake()
        {
            base.HandleAwake();

            okButton.AddClickListener(HandleOkButton);
        }

        protected override bool HandleBackButton()
        {
            return false;
        }

        protected override Sequence CreateOpenSequence()
        {
            var sequence = base.CreateOpenSequence();

            // Launching the loading coroutine at time 0 lets the content loads overlap the text
            // and button tweens inserted below.
            sequence.InsertCallback(0.0f, StartLoadAndAnimateAssetsRoutine);

            // Title at 0.1 s, message and reward box at 0.2 s, button group at 0.3 s, each lasting
            // 0.3 s, giving a staggered reveal from top to bottom.
            sequence.Insert(0.1f, DOTween.To(() => titleText.alpha, a => titleText.alpha = a, 0f, 0.3f).From());
            sequence.Insert(0.1f, titleText.transform.DOLocalMoveY(-50f, 0.3f).From(true));

            sequence.Insert(0.2f, DOTween.To(() => messageLabel.alpha, a => messageLabel.alpha = a, 0f, 0.3f).From());
            sequence.Insert(0.2f, messageLabel.transform.DOLocalMoveY(-50f, 0.3f).From(true));

            sequence.Insert(0.2f, rewardBox.DOFade(0.0f, 0.3f).From());
            sequence.Insert(0.2f, rewardBox.transform.DOLocalMoveY(-50f, 0.3f).From(true));

            sequence.Insert(0.3f, okButtonGroup.DOFade(0.0f, 0.3f).From());
            sequence.Insert(0.3f, okButtonGroup.transform.DOLocalMoveY(-150f, 0.3f).From(true));

            return sequence;
        }

        private void StartLoadAndAnimateAssetsRoutine()
        {
            StartCoroutine(LoadAndAnimateAssetsRoutine());
        }

        private IEnumerator LoadAndAnimateAssetsRoutine()
        {
            // Load and assign profile decoration sprite from competition theme
            var loadThemeOperation = _contentService.GetTimedEventContentLoader().LoadCompetitionThemeDescriptionConfig(_timedEvent.config.contentId);
            // The two loads run one after the other; the general config is requested only after
            // the theme config has finished.
            yield return loadThemeOperation.Await();
            var themeDescriptionConfig = loadThemeOperation.GetResult();
            profileDecoration.sprite = themeDescriptionConfig.banner;

            // Load and assign reward box sprite
            var loadGeneralOperation = _contentService.GetTimedEventContentLoader().LoadCompetitionGeneralDescriptionConfig(_timedEvent.config.contentId);
            yield return loadGeneralOperation.Await();
            var generalDescriptionConfig = loadGeneralOperation.GetResult();
            // The range check covers both a negative tier and a tier past the sprite list. For
            // example, tier 2 with three sprites shows rewardBoxSprites[2], while tier 3 or -1
            // hides the box.
            var rewardTier = _timedEvent.GetRewardTierIndex(_rank);
            if (rewardTier >= 0 && rewardTier < generalDescriptionConfig.rewardBoxSprites.Count)
            {
                var rewardBoxSprite = generalDescriptionConfig.rewardBoxSprites[rewardTier];
                rewardBox.sprite = rewardBoxSprite;
                rewardBox.gameObject.SetActive(true);
            }
            else
            {
                rewardBox.gameObject.SetActive(false);
            }

            // Load and assign profile image
            if (_facebookModel.playerData != null)
            {
                var playerData = _facebookModel.playerData;
                profilePicture.ImageId = FacebookController.GetFBImageId(playerData.UserId);
            }
            else
            {
                profilePicture.image.sprite = generalDescriptionConfig.playerProfilePicture;
            }
            
            // Animate in profile assets
            _showAssetsSequence.Play();
        }

        private void HandleOkButton()
        {
            Dismiss(DefaultModalUserAction.Ok);
        }

        private void SetUIBasedOnRank(int rank)
        {
            string messageLabelText;
            // Tiers 0 to 4 each get their own win text; any other value, including a negative one,
            // falls to the lose text. The button text below only checks whether the tier is
            // negative.
            var rewardTier = _timedEvent.GetRewardTierIndex(rank);
            switch (rewardTier)
            {
                case 0:
                    messageLabelText = L.Format(LocaKeys.EVENT_competition_tournament_end_win_tier1_text);
                    break;
                case 1:
                    messageLabelText = L.Format(LocaKeys.EVENT_competition_tournament_end_win_tier2_text);
                    break;
                case 2:
                    messageLabelText = L.Format(LocaKeys.EVENT_competition_tournament_end_win_tier3_text);
                    break;
                case 3:
                    messageLabelText = L.Format(LocaKeys.EVENT_competition_tournament_end_win_tier4_text);
                    break;
                case 4:
                    messageLabelText = L.Format(LocaKeys.EVENT_competition_tournament_end_win_tier5_text);
                    break;
                default:
                    messageLabelText = L.Format(LocaKeys.EVENT_competition_tournament_end_lose_text);
                    break;
            }

            messageLabel.text = messageLabelText;
            buttonLabel.text = rewardTier < 0 ? L.Format(LocaKeys.EVENT_competition_tournament_end_lose_button) : L.Format(LocaKeys.EVENT_competition_tournament_end_win_button);

            // Show rays only for the top reward tier
            rays.gameObject.SetActive(rewardTier == 0);

            // Disable background if user did not reach medal threshold 
            profileDecoration.gameObject.SetActive(rewardTier >= 0 && rewardTier < 3);
        }
    }
}
