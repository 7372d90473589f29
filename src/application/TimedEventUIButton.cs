/*
 * Round map button for one timed event. Setup stores the event, its progress entry and the time
 * service, forwards clicks through pressedSignal with the event, applies the theme icon when a
 * config is given, and starts a loop. Every 0.25 the loop re-reads server time and updates the two
 * time labels, the lock icon and the notification badge. The loop runs for the object's whole life
 * and ends when the button hides itself for an expired event.
 */
using DG.Tweening;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.application {
	public class TimedEventUIButton : MonoBehaviour {
		public Image image;
		public Button button;
		public Image notificationBadge;
		public Image lockIcon;
		public TextMeshProUGUI timeLabelTop;
        public TextMeshProUGUI timeLabelBottom;
        public GameObject timer;

        public readonly ButtonSignal<TimedEvent> pressedSignal = new ButtonSignal<TimedEvent>();
		
		private TimedEvent _timedEvent;
        private IDateTimeService _dateTimeService;
        private ITimedEventsProgressEntryReadonly _timedEventProgressEntry;

        public void Setup(TimedEvent timedEvent, ITimedEventsProgressEntryReadonly timedEventProgressEntry, IDateTimeService dateTimeService, TimedEventBasicThemeDescriptionConfig basicThemeDescriptionConfig) {
			_timedEvent = timedEvent;
            _dateTimeService = dateTimeService;
            _timedEventProgressEntry = timedEventProgressEntry;

			button.AddClickListener(() => {
				pressedSignal.Dispatch(_timedEvent);
			});

            // When the config test fails, the prefab's existing sprite is kept.
            if (basicThemeDescriptionConfig) {
                image.sprite = basicThemeDescriptionConfig.roundIcon;
            }

            StartCoroutine(UpdateTimeLabelAndBadgeRoutine());
		}

        public TimedEvent GetTimedEvent() {
            return _timedEvent;
        }

        /// <summary>
        /// Above two whole days, the label shows the whole-day count plus one, centred, so 3 days 5
        /// hours shows 4. At two days or less, for example 2 days 23 hours, the exact span is
        /// printed with hours forced and left aligned.
        /// </summary>
        private void UpdateCountdownTime(TimeSpan timeLeft) {
            // handle multiple days
            if (timeLeft.Days > 2) {
                        timeLabelBottom.text = L.Format(LocaKeys.EVENT_offer_timer_countdown_days, timeLeft.Days + 1);
                timeLabelBottom.alignment = TextAlignmentOptions.Center;
            } else {
                timeLabelBottom.text = timeLeft.ToLabelText(TimeSpanExtensions.ForceLevel.Hours);
                timeLabelBottom.alignment = TextAlignmentOptions.Left;
            }
        }

        /// <summary>
        /// Before the start, any whole day switches to the day-count text, so 1 day 5 hours shows
        /// 2. Under one day it falls through to UpdateCountdownTime, where Days is then 0, so the
        /// exact time is always printed.
        /// </summary>
        private void UpdateStartsInTime(TimeSpan timeLeft) {
            // handle multiple days
            if (timeLeft.Days > 0) {
                timeLabelBottom.text = L.Format(LocaKeys.EVENT_treasurehunt_citymap_button_preview_days, timeLeft.Days + 1);
                timeLabelBottom.alignment = TextAlignmentOptions.Center;
            } else {
                UpdateCountdownTime(timeLeft);
            }
        }

	    private IEnumerator UpdateTimeLabelAndBadgeRoutine() {
            // Created once and reused by every iteration.
            var waitForSecond = new ReusableWaitForSecondsRealtime(0.25f);
            while (true) {
                // Set only for an expired competition that still has unclaimed rewards. In that
                // case the timer is hidden but the badge stays on.
                bool isExpiredCompetitionWithUnclaimedReward = false;

                DateTime now = _dateTimeService.Now(DateTimeType.Server);
                bool isActive = _timedEvent.IsActive(now);
                TimeSpan timeUntilActive = _timedEvent.TimeUntilActive(now);
                TimeSpan timeLeft = _timedEvent.TimeLeft(now);
                bool isExpired = _timedEvent.IsExpired(now);
                string topLabelText = string.Empty;

                if (isActive) {
                    topLabelText = L.Format(LocaKeys.EVENT_offer_timer);
                    UpdateCountdownTime(timeLeft);
                    lockIcon.enabled = false;
                } else if (isExpired) {
                    if (_timedEvent.Type == TimedEventConstants.Type.Competition && _timedEvent.HasUnclaimedRewards()) {
                        timer.gameObject.SetActive(false);
                        isExpiredCompetitionWithUnclaimedReward = true;
                    } else {
                        gameObject.SetActive(false);
                    }
                } else {
                    topLabelText =  L.Format(LocaKeys.TUTORIAL_treasurehunt_citymap_button_preview_startsin);
                    UpdateStartsInTime(timeUntilActive);
                    lockIcon.enabled = true;
                }

                timeLabelTop.text = topLabelText;

                bool isCompetitionEventWithPendingResults = false;
                // A competition has pending results when its resource amount has grown past the
                // last seen amount, for example 120 against 100.
                if (_timedEvent.Type == TimedEventConstants.Type.Competition) {
                    var competitionProgress = _timedEvent.progress.GetCompetitionProgress();
                    int resourceAmount = competitionProgress.GetCompetitionResourceAmount();
                    int lastSeenResourceAmount = competitionProgress.GetLastSeenCompetitionResourceAmount();

                    isCompetitionEventWithPendingResults = resourceAmount > lastSeenResourceAmount;
                }

                // The unseen-changes badge needs an active event that is either not yet marked as
                // started or has pending competition results. It never shows on the Small track.
                bool isTimedEventWithUnseenChanges = isActive
                                                     && (!_timedEventProgressEntry.IsMarkedAsStarted()
                                                        || isCompetitionEventWithPendingResults)
                                                     && _timedEvent.Track != TimedEventConstants.ParallelTimedEventsTrack.Small;

                notificationBadge.gameObject.SetActive(isTimedEventWithUnseenChanges || isExpiredCompetitionWithUnclaimedReward);
                yield return waitForSecond;
            }
        }
	}
}
