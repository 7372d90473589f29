/*
 * Quick button for one timed event. Setup stores the event and click callback, sets the round
 * theme icon and starts a routine. Four times a second the routine reads server time and switches
 * the labels between a "starts in" preview with a lock icon and a running countdown. Once the
 * event has expired it hides the button, unless a competition still has unclaimed rewards.
 */
using System;
using DG.Tweening;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;

namespace fenlevio.city
{
    public class MapUIEventQuickButton : MapUIQuickButton
    {
        public Image icon;
        public Image lockIcon;
        public TextMeshProUGUI infoHeader;
        
        private TimedEvent _timedEvent;
        private Action<TimedEvent> _action;
        private IDateTimeService _dateTimeService;

        public void Setup(TimedEvent timedEvent,
            TimedEventBasicThemeDescriptionConfig basicThemeDescriptionConfig,
            IDateTimeService dateTimeService,
            Action<TimedEvent> action)
        {
            _timedEvent = timedEvent;
            _action = action;
            _dateTimeService = dateTimeService;
            icon.sprite = basicThemeDescriptionConfig.roundIcon;
            // Each Setup call adds another click listener and starts another label routine.
            AddClickListener(HandleButtonClick);
            StartCoroutine(UpdateTimeLabelRoutine());
        }

        private void HandleButtonClick()
        {
            _action(_timedEvent);
        }
        
        private void UpdateCountdownTime(TimeSpan timeLeft)
        {
            // More than two days left shows a day count plus one, so 3 days 5 hours shows 4;
            // anything shorter is shown as a time label forced to hour level.
            if (timeLeft.Days > 2)
            {
                SetInfoText(L.Format(LocaKeys.EVENT_offer_timer_countdown_days, timeLeft.Days + 1));
            }
            else
            {
                SetInfoText(timeLeft.ToLabelText(TimeSpanExtensions.ForceLevel.Hours));
            }
        }

        private void UpdateStartsInTime(TimeSpan timeLeft)
        {
            // A start one day or more away shows days plus one, so 1 day 2 hours shows 2; under a
            // day it falls through to the countdown format, which then uses the hour label.
            if (timeLeft.Days > 0)
            {
                SetInfoText(L.Format(LocaKeys.EVENT_treasurehunt_citymap_button_preview_days, timeLeft.Days + 1));
            }
            else
            {
                UpdateCountdownTime(timeLeft);
            }
        }

        private System.Collections.IEnumerator UpdateTimeLabelRoutine()
        {
            ReusableWaitForSecondsRealtime waitForSecond = new ReusableWaitForSecondsRealtime(0.25f);

            while (true)
            {
                DateTime now = _dateTimeService.Now(DateTimeType.Server);

                bool isActive = _timedEvent.IsActive(now);
                TimeSpan timeUntilActive = _timedEvent.TimeUntilActive(now);
                TimeSpan timeLeft = _timedEvent.TimeLeft(now);
                bool isExpired = _timedEvent.IsExpired(now);
                string topLabelText = string.Empty;
                
                if (isActive)
                {
                    topLabelText = L.Format(LocaKeys.EVENT_offer_timer);
                    UpdateCountdownTime(timeLeft);
                    lockIcon.enabled = false;

                }
                else if (isExpired)
                {
                    if (_timedEvent.Type == TimedEventConstants.Type.Competition && _timedEvent.HasUnclaimedRewards())
                    {
                        SetInfoText(string.Empty);
                    }
                    else
                    {
                        // Deactivating the GameObject also stops this coroutine, since Unity ends
                        // coroutines on inactive objects, so the button does not come back by
                        // itself.
                        gameObject.SetActive(false);
                    }
                }
                else
                {
                    topLabelText = L.Format(LocaKeys.TUTORIAL_treasurehunt_citymap_button_preview_startsin);
                    UpdateStartsInTime(timeUntilActive);
                    lockIcon.enabled = true;
                }

                // In the expired branch topLabelText stays empty, which clears the header.
                infoHeader.text = topLabelText;
                
                yield return waitForSecond;
            }
        }
    }
}
