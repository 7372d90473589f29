/*
 * Modal dialog previewing an upcoming timed event. Configure fills the theme art, title and
 * description, then starts a coroutine that refreshes the countdown for as long as the dialog
 * lives. The confirm and close buttons both dismiss it. The open animation adds banner, overlay
 * and button tweens on top of the base sequence.
 */
using DG.Tweening;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class TimedEventPreviewDialogRoot : AnimatedModalSceneRoot
    {
        public Button confirmationButton;
        [Header("Event Theme")]
        public Image roundIcon;
        public Image headerBanner;
        public TextMeshProUGUI titleLabel;
        public Image previewImage;
        public Image previewImageOverlay;
        public TextMeshProUGUI remainingTime;
        public TextMeshProUGUI descriptionLabel;

        public CanvasGroup confirmationButtonGroup;
        public Button closeButton;

        [Inject]
        protected ITimedEventsService _timedEventsService;

        [Inject]
        protected TimedEventsContentModel _timedEventsContentModel;

        [Inject]
        protected IDateTimeService _dateTimeService;

        public void Configure(TimedEvent timedEvent)
        {
            confirmationButton.onClick.AddListener(HandleConfirmationButton);
            closeButton.onClick.AddListener(HandleConfirmationButton);

            // Sprites are assigned only when theme content is loaded; otherwise the prefab's
            // existing images stay and just a warning is logged.
            if (_timedEventsContentModel.IsContentAvailable(timedEvent.Type, timedEvent.config.contentId))
            {
                var desc = _timedEventsContentModel.GetBasicThemeDescriptionConfig(timedEvent.Type, timedEvent.config.contentId);
                roundIcon.sprite = desc.roundIcon;
                headerBanner.sprite = desc.previewHeaderBanner;
                previewImage.sprite = desc.previewImage;
                previewImageOverlay.sprite = desc.previewImageOverlay;

                // Themes with no banner or overlay sprite hide that Image instead of showing it
                // without a sprite.
                if (headerBanner.sprite == null)
                {
                    headerBanner.enabled = false;
                }

                if (previewImageOverlay.sprite == null)
                {
                    previewImageOverlay.enabled = false;
                }
            }
            else
            {
                SBDebug.LogWarning("Showing timed event preview dialog without loaded content");
            }

            titleLabel.text = LocalizationHelpers.GetTimedEventPreviewTitle(timedEvent.Type, timedEvent.config.contentId);
            descriptionLabel.text = timedEvent.GetLocalizedPreviewDescriptionText();
            StartCoroutine(UpdateRemainingTimeRoutine(timedEvent));
        }

        protected override Sequence CreateOpenSequence()
        {
            // Each tween uses From(), animating from the given value to the layout's current one,
            // starting 0.2 to 0.3 seconds in; From(true) makes offsets relative, so the button
            // group rises from 200 units below its place.
            return base.CreateOpenSequence()
                .Insert(0.2f, headerBanner.transform.DOScale(new Vector2(1f, 0.2f), 0.3f).From().SetEase(Ease.OutBack))
                .Insert(0.25f, previewImageOverlay.transform.DOLocalMove(new Vector2(-100f, 100f), 0.15f).From(true))
                .Insert(0.25f, previewImageOverlay.DOFade(0f, 0.15f).From())
                .Insert(0.3f, confirmationButtonGroup.transform.DOLocalMoveY(-200f, 0.2f).From(true))
                .Insert(0.3f, confirmationButtonGroup.DOFade(0f, 0.2f).From())
                ;
        }

        private IEnumerator UpdateRemainingTimeRoutine(TimedEvent timedEvent)
        {
            // One WaitForSeconds is reused to avoid allocating every tick; the loop never ends by
            // itself and stops only when the object is destroyed or deactivated.
            var waitTime = new WaitForSeconds(0.5f);

            while (true)
            {
                // Countdown uses server time, updates twice a second, and always shows the hours
                // unit.
                var timeSpan = timedEvent.TimeUntilActive(_dateTimeService.Now(DateTimeType.Server));
                remainingTime.text = timeSpan.ToLabelText(TimeSpanExtensions.ForceLevel.Hours);
                yield return waitTime;
            }
        }

        private void HandleConfirmationButton()
        {
            Dismiss();
        }
    }
}
