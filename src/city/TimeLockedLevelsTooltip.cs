/*
 * Tooltip for a time-locked level that shows one of three panels: a live countdown while server
 * time is known and the unlock lies ahead, an unlock button once that time has passed, or an
 * offline panel while server time is not ready. UpdateTimeOfUnlock picks the panel. Update
 * refreshes the countdown labels each frame and switches to the unlock panel at zero.
 * ShowTooltipAnimation pops the tooltip in, holds it and shrinks it away. SetUp must run first,
 * because it stores the date-time service the others read and hides the tooltip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
    
    public class TimeLockedLevelsTooltip : MonoBehaviour {

        [Header("General")]
        public Canvas toolTipCanvas;
        public Transform tooltipParentPanel;
        
        [Header("Countdown Panel")]
        public GameObject countDownPanel;
        public TextMeshProUGUI daysLabel;
        public TextMeshProUGUI hoursLabel;
        public TextMeshProUGUI minutesLabel;
        public TextMeshProUGUI secondsLabel;

        [Header("Unlock Panel")]
        public GameObject unlockPanel;
        public Button unlockButton;

        [Header("Offline Panel")]
        public GameObject offlinePanel;

        /// <summary>
        /// Raised when the unlock button is clicked.
        /// </summary>
        public ButtonSignal unlockButtonPressed = new ButtonSignal();
        
        private IDateTimeService _dateTimeService;

        private DateTime _timeOfNextUnlock;
        /// <summary>
        /// Set when a future unlock time is given and cleared when the countdown reaches zero;
        /// Update does nothing while it is false.
        /// </summary>
        private bool _isCountingTowardsUnlock;

        /// <summary>
        /// Track the running show animation so that a new show or a countdown end can stop it; both
        /// are cleared when it finishes normally.
        /// </summary>
        private Sequence _tooltipSequence = null;
        private Coroutine _tooltipRoutine = null;


        public void SetUp(IDateTimeService dateTimeService, Camera buttonRaycastCamera) {
            _dateTimeService = dateTimeService;
            // The canvas takes the button's raycast camera as its world camera for its events.
            toolTipCanvas.worldCamera = buttonRaycastCamera;
            
            unlockButton.AddClickListener(HandleUnlockButtonPressed);
            
            tooltipParentPanel.gameObject.SetActive(false);
        }

        public void UpdateTimeOfUnlock(DateTime timeOfNextUnlock) {
            _timeOfNextUnlock = timeOfNextUnlock;
            
            // Hiding all three panels first leaves exactly one visible after the checks.
            countDownPanel.SetActive(false);
            unlockPanel.SetActive(false);
            offlinePanel.SetActive(false);
            
            if (_dateTimeService.IsServerTimeInitialized()) {

                var currentTime = _dateTimeService.Now(DateTimeType.Server);

                // An unlock time equal to the current server time counts as reached.
                if (timeOfNextUnlock > currentTime) {
                    countDownPanel.SetActive(true);
                    _isCountingTowardsUnlock = true;
                } else {
                    unlockPanel.SetActive(true);
                }
                
            } else {
                offlinePanel.SetActive(true);
            }
        }
        
        public Coroutine ShowTooltipAnimation() {
            // Any running show animation is stopped first, so repeated calls restart the pop
            // instead of stacking.
            KillTooltipShowingAnimation();
            _tooltipRoutine = StartCoroutine(ShowTooltipAnimationRoutine());
            return _tooltipRoutine;
        }

        /// <summary>
        /// The sequence is killed only when a routine is tracked. Killing without completing fires
        /// OnKill, which hides the panel and restores its scale.
        /// </summary>
        void KillTooltipShowingAnimation() {
            if(_tooltipRoutine != null) {
                StopCoroutine(_tooltipRoutine);
                _tooltipRoutine = null;
                if(_tooltipSequence != null) {
                    _tooltipSequence.Kill(false);
                }
            }
        }

        public IEnumerator ShowTooltipAnimationRoutine() {

            tooltipParentPanel.gameObject.SetActive(true);
            
            // Saved before tweening so OnKill can restore it even if killed mid-animation.
            var originalScale = tooltipParentPanel.localScale;
            
            const float delayAfterAnim = 5.0f;
            
            // From 0.5 s the panel grows from zero over 0.2 s (x with an overshooting ease); at 5
            // s it shrinks to zero over 0.2 s. Whenever the sequence is killed, OnKill hides the
            // panel and resets the scale.
            _tooltipSequence = TweenFactory.CityMapSequence()
            .Insert(0.5f, tooltipParentPanel.DOScaleX(0.0f, 0.2f).SetEase(Ease.OutBack).From())
            .Insert(0.5f, tooltipParentPanel.DOScaleY(0.0f, 0.2f).From())
            .Insert(delayAfterAnim, tooltipParentPanel.DOScaleX(0.0f, 0.2f).SetEase(Ease.InBack))
            .Insert(delayAfterAnim, tooltipParentPanel.DOScaleY(0.0f, 0.2f))
            .OnKill(() => {
                tooltipParentPanel.gameObject.SetActive(false);
                tooltipParentPanel.localScale = originalScale;
            });

            yield return _tooltipSequence.WaitForCompletion();
            
            _tooltipSequence = null;
            _tooltipRoutine = null;
        }

        protected void Update() {

            if (_isCountingTowardsUnlock) {
                
                var currentTime = _dateTimeService.Now(DateTimeType.Server);
                var diff = _timeOfNextUnlock.Subtract(currentTime);
            
                // Each TimeSpan part is padded to two digits: 1 day 3 h 5 min 9 s reads 01, 03,
                // 05, 09.
                daysLabel.text = string.Format("{0:D2}", diff.Days);
                hoursLabel.text = string.Format("{0:D2}", diff.Hours);
                minutesLabel.text = string.Format("{0:D2}", diff.Minutes);
                secondsLabel.text = string.Format("{0:D2}", diff.Seconds);

                // Zero or negative remaining time ends the countdown.
                if (diff.Ticks <= 0) {
                    OnCountDownEnded();
                }
            }
            
        }
        
        /// <summary>
        /// Swaps the countdown for the unlock panel only if the tooltip is visible right then;
        /// otherwise the panels stay as they are until the next UpdateTimeOfUnlock.
        /// </summary>
        private void OnCountDownEnded() {
            _isCountingTowardsUnlock = false;

            if (tooltipParentPanel.gameObject.activeInHierarchy) {
                countDownPanel.SetActive(false);
                unlockPanel.SetActive(true);
                KillTooltipShowingAnimation();
                // Killing the animation fired OnKill, which deactivated the panel, so it is shown
                // again to keep the unlock button up.
                tooltipParentPanel.gameObject.SetActive(true);
            }
        }

        private void HandleUnlockButtonPressed() {
            unlockButtonPressed.Dispatch();
        }

    }

}
