/*
 * Shows a countdown to the inventory's next spin time, refreshed once a second in real time. When
 * the countdown moves from active to expired, it clears the label and dispatches
 * timerWentInactiveSignal once.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using Alsanor.Signals;

namespace fenlevio.application
{
    public class WheelCooldownTimerBehaviour : MonoBehaviour
    {
        public TextMeshProUGUI label;

        private IWheelInventoryReadonly _wheelInventory;
        private bool _isTimerActive;
        private IDateTimeService _dateTimeService;

        public readonly Signal timerWentInactiveSignal = new Signal();

        public void Setup(IWheelInventoryReadonly wheelInventory, IDateTimeService dateTimeService)
        {
            _wheelInventory = wheelInventory;
            _dateTimeService = dateTimeService;
        }

        private void OnEnable()
        {
            // Unity stops coroutines when the object is disabled, so each enable starts a new
            // loop.
            StartCoroutine(UpdateTimerRoutine());
        }

        private IEnumerator UpdateTimerRoutine()
        {
            while (true)
            {
                // Before Setup supplies the services, this branch is skipped and the label stays
                // empty.
                if (_wheelInventory != null && _dateTimeService != null &&
                    _dateTimeService.Now(DateTimeType.Utc) < _wheelInventory.NextSpinTime())
                {
                    // The remaining time is formatted down to minutes precision.
                    var span = _wheelInventory.NextSpinTime() - _dateTimeService.Now(DateTimeType.Utc);
                    label.text = span.ToLabelText(TimeSpanExtensions.ForceLevel.Minutes);
                    _isTimerActive = true;
                }
                else
                {
                    label.text = string.Empty;
                    // The signal fires only on the tick where an active timer expires, not on
                    // every idle tick.
                    if (_isTimerActive)
                    {
                        timerWentInactiveSignal.Dispatch();
                    }

                    _isTimerActive = false;
                }

                yield return new WaitForSecondsRealtime(1f);
            }
        }
    }
}
