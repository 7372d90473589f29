/*
 * Modal dialog that previews a timed event. Configure wires the two buttons, applies theme sprites
 * when the event's content is available, fills the title and description, and starts a coroutine
 * that refreshes the countdown every half second for as long as the dialog lives. Both buttons
 * only dismiss the dialog, with Ok from the confirm button and Cancel from the close button, so
 * the caller acts on the result. The open animation extends the base sequence with tweens for the
 * themed parts.
 */
using DG.Tweening;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application {
    public class TimedEventInfoDialogRoot : AnimatedModalSceneRoot {
        [Inject] protected ITimedEventsService _timedEventsService;
        [Inject] protected TimedEventsContentModel _timedEventsContentModel;
        [Inject] protected IDateTimeService _dateTimeService;

        public Button confirmationButton;
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI remainingTime;
        public TextMeshProUGUI descriptionLabel;
        public CanvasGroup confirmationButtonGroup;
        public Button closeButton;
        public TextMeshProUGUI timerHeaderLabel;
        public TextMeshProUGUI confirmationButtonLabel;
        public Image lockIcon;
        public Image clockIcon;

        [Header("Event Theme")]
        public Image roundIcon;
        public Image headerBanner;
        public Image previewImage;
        public Image previewImageOverlay;

        public void Configure(TimedEvent timedEvent) {
            confirmationButton.onClick.AddListener(HandleConfirmationButton);
            closeButton.onClick.AddListener(HandleCloseButton);

            // Without loaded content, the themed images keep whatever sprites they already have
            // and only a warning is logged. The title, description and timer are still filled in.
            if (_timedEventsContentModel.IsContentAvailable(timedEvent.Type, timedEvent.config.contentId)) {
                TimedEventBasicThemeDescriptionConfig basicThemeDescriptionConfig = _timedEventsContentModel.GetBasicThemeDescriptionConfig(timedEvent.Type, timedEvent.config.contentId);

                roundIcon.sprite = basicThemeDescriptionConfig.roundIcon;
                headerBanner.sprite = basicThemeDescriptionConfig.previewHeaderBanner;
                previewImage.sprite = basicThemeDescriptionConfig.previewImage;
                previewImageOverlay.sprite = basicThemeDescriptionConfig.previewImageOverlay;

                // A config entry may leave the banner or the overlay without a sprite, and in that
                // case the image is disabled rather than drawn with no sprite.
                if (headerBanner.sprite == null) {
                    headerBanner.enabled = false;
                }
                if (previewImageOverlay.sprite == null) {
                    previewImageOverlay.enabled = false;
                }
            } else {
                SBDebug.LogWarning("Showing timed event preview dialog without loaded content");
            }

            titleLabel.text = LocalizationHelpers.GetTimedEventPreviewTitle(timedEvent.Type, timedEvent.config.contentId);
            descriptionLabel.text = timedEvent.GetLocalizedPreviewDescriptionText();

            StartCoroutine(UpdateRemainingTimeRoutine(timedEvent));
        }

        /// <summary>
        /// Each Insert is placed at an absolute time in the base sequence, and From() plays the
        /// tween from the given value back to the current one. The banner grows from a 0.2 vertical
        /// squash between 0.2 and 0.5. The overlay slides in from a relative (-100, 100) offset
        /// while fading in between 0.25 and 0.4. The button group rises from 200 units below while
        /// fading in between 0.3 and 0.5.
        /// </summary>
        protected override Sequence CreateOpenSequence() {
            return base.CreateOpenSequence()
                .Insert(0.2F, headerBanner.transform.DOScale(new Vector2(1F, 0.2F), 0.3F).From().SetEase(Ease.OutBack))
                .Insert(0.25F, previewImageOverlay.transform.DOLocalMove(new Vector2(-100F, 100F), 0.15F).From(true))
                .Insert(0.25F, previewImageOverlay.DOFade(0F, 0.15F).From())
                .Insert(0.3F, confirmationButtonGroup.transform.DOLocalMoveY(-200F, 0.2F).From(true))
                .Insert(0.3F, confirmationButtonGroup.DOFade(0, 0.2F).From());
        }

        private IEnumerator UpdateRemainingTimeRoutine(TimedEvent timedEvent) {
            // WaitForSeconds follows scaled game time. The object is created once and reused by
            // every iteration.
            var waitTime = new WaitForSeconds(0.5F);

            while (true) {
                DateTime now = _dateTimeService.Now(DateTimeType.Server);
                bool isActive = timedEvent.IsActive(now);
                bool isExpired = timedEvent.IsExpired(now);
                // Active and expired events both count down with TimeLeft and show the clock. Only
                // an event that has not started yet counts down to its start, uses the preview
                // texts and shows the lock.
                if (isActive || isExpired) {
                    TimeSpan timeSpan = timedEvent.TimeLeft(now);;
                    timerHeaderLabel.text = L.Format(LocaKeys.EVENT_info_dialog_timer);
                    confirmationButtonLabel.text = L.Format(LocaKeys.EVENT_info_dialog_showme);
                    remainingTime.text = timeSpan.ToLabelText(TimeSpanExtensions.ForceLevel.Hours);
                } else {
                    TimeSpan timeSpan = timedEvent.TimeUntilActive(now);
                    timerHeaderLabel.text = L.Format(LocaKeys.EVENT_treasurehunt_4thjuly_preview_time);
                    confirmationButtonLabel.text = L.Format(LocaKeys.EVENT_treasurehunt_4thjuly_preview_button);
                    remainingTime.text = timeSpan.ToLabelText(TimeSpanExtensions.ForceLevel.Hours);
                }
                lockIcon.enabled = !isActive && !isExpired;
                clockIcon.enabled = isActive || isExpired;
                yield return waitTime;
            }
        }

        private void HandleConfirmationButton() {
            Dismiss(DefaultModalUserAction.Ok);
        }

        private void HandleCloseButton() {
            Dismiss(DefaultModalUserAction.Cancel);
        }
    }
}
