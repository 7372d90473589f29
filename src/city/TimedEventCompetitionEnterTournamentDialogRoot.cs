/*
 * Presents the tournament entry prompt for a competition event and reports the user's choice as Ok
 * or Cancel. Configure stores the event, wires both buttons and starts a coroutine. That coroutine
 * loads the event's theme by content id, assigns its three sprites, then plays an entry animation
 * for them and hides the loading spinner when it finishes. Separately, CreateOpenSequence extends
 * the base open animation so the title, description and button row slide up and fade in with small
 * staggers.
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
    public class TimedEventCompetitionEnterTournamentDialogRoot : AnimatedModalSceneRoot
    {
        public Button closeButton;
        public Button enterButton;

        public UISpinner loadingSpinner;
        public CanvasGroup imageContainer;
        public CanvasGroup buttonContainer;

        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI descriptionLabel;

        [Header("Asset bundled images")]
        public Image rabbit;
        public Image banner;
        public Image image;

        [Inject]
        protected ContentService _contentService;

        private CompetitionTimedEvent _timedEvent;

        public void Configure(CompetitionTimedEvent timedEvent)
        {
            _timedEvent = timedEvent;
            closeButton.AddClickListener(HandleCloseButton);
            enterButton.AddClickListener(HandleEnterButton);

            StartCoroutine(LoadAndAnimateThemeImagesRoutine());
        }

        protected override Sequence CreateOpenSequence()
        {
            var sequence = base.CreateOpenSequence();

            // Starts at 0.2, 0.25 and 0.3 seconds make title, description and button row arrive
            // one after another, each rising from 50 units below its resting spot.
            sequence.Insert(0.2f, DOTween.To(() => titleLabel.alpha, (a) => titleLabel.alpha = a, 0f, 0.3f).From());
            sequence.Insert(0.2f, titleLabel.transform.DOLocalMoveY(-50f, 0.3f).From(true));

            sequence.Insert(0.25f, DOTween.To(() => descriptionLabel.alpha, (a) => descriptionLabel.alpha = a, 0f, 0.3f).From());
            sequence.Insert(0.25f, descriptionLabel.transform.DOLocalMoveY(-50f, 0.3f).From(true));

            sequence.Insert(0.3f, buttonContainer.DOFade(0f, 0.3f).From());
            sequence.Insert(0.3f, buttonContainer.transform.DOLocalMoveY(-50f, 0.3f).From(true));

            return sequence;
        }

        private IEnumerator LoadAndAnimateThemeImagesRoutine()
        {
            // All parts start together at time zero; the sequence is kept paused so nothing
            // animates until the theme sprites have been assigned.
            var animationSequence = TweenFactory.UISequence()
                .Insert(0.0f, rabbit.DOFade(0f, 0.3f).From())
                .Insert(0.0f, rabbit.transform.DOLocalMoveY(-300, 0.5f).From(true).SetEase(Ease.OutBack))

                .Insert(0.0f, banner.DOFade(0f, 0.3f).From())
                .Insert(0.0f, banner.transform.DOScaleX(0, 0.5f).From().SetEase(Ease.OutBack))

                .Insert(0.0f, imageContainer.DOFade(0f, 0.3f).From())
                .Insert(0.0f, imageContainer.transform.DOLocalMoveY(-50f, 0.3f).From(true))
                .Pause();
            
            var loadOperation = _contentService
                .GetTimedEventContentLoader()
                .LoadCompetitionThemeDescriptionConfig(_timedEvent.config.contentId);

            yield return loadOperation.Await();

            var theme = loadOperation.GetResult();

            // image receives a sprite but has no tween of its own; it appears through
            // imageContainer's fade and slide.
            rabbit.sprite = theme.rabbit;
            banner.sprite = theme.banner;
            image.sprite = theme.enterTournamentImage;
            
            // The spinner stays visible through the load and the whole entry animation, whose
            // longest tweens last 0.5 seconds.
            animationSequence.Play().OnComplete(() =>
            {
                loadingSpinner.gameObject.SetActive(false);
            });
        }

        private void HandleEnterButton()
        {
            Dismiss(DefaultModalUserAction.Ok);
        }

        private void HandleCloseButton()
        {
            Dismiss(DefaultModalUserAction.Cancel);
        }
    }
}
