/*
 * Shows a countdown to a mission's expiration date, or hides the timer object when the date is the
 * default DateTime value. While the object is active, a coroutine recomputes the time left four
 * times a second, using the clock that matches the expiration's type, and writes it to the label.
 */
using System;
using System.Collections;
using UnityEngine;
using TMPro;
using fenlevio.application;

namespace fenlevio.city {
    public class MissionPanelTimerBehaviour : MonoBehaviour {
        public TextMeshProUGUI label;

        public void Configure(Mission.ExpirationDate expirationDate, IDateTimeService dateTimeService) {
            var isConfiguredAsTimer = expirationDate.date != new DateTime();
            gameObject.SetActive(isConfiguredAsTimer);
            if (isConfiguredAsTimer) {
                StartCoroutine(UpdateLabelRoutine(expirationDate, dateTimeService));
            }
        }

        IEnumerator UpdateLabelRoutine(Mission.ExpirationDate expirationDate, IDateTimeService dateTimeService) {
            // One wait instance is created here and yielded on every pass instead of allocating a
            // new one each quarter second.
            var waitInstruction = new ReusableWaitForSecondsRealtime(0.25f);
            while (true) {
                var delta = expirationDate.date - dateTimeService.Now(expirationDate.type);
                var timerText = delta.ToLabelText(TimeSpanExtensions.ForceLevel.Hours);
                label.text = timerText;
                yield return waitInstruction;
            }
        }
    }
}
