/*
 * Button for the in-game wheel that shows whether a free spin is ready. While a spin is blocked,
 * an improved button shows a countdown, and the button looks disabled when it is locked or its
 * countdown is running. The three setters store state and redraw at once, and a realtime coroutine
 * redraws every 0.25s while the object is enabled so the countdown keeps ticking. A looping shake
 * on the free-spin banner runs from Start until the object is destroyed.
 */
using System;
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;

namespace fenlevio.gameplay {

    public class IngameWheelButton : MonoBehaviour {

        public ButtonSignal pressedSignal = new ButtonSignal();

        public Button button;
        public GameObject freeSpinBanner;
        public GameObject wheelButtonEnableContainer;
        public GameObject wheelButtonDisableContainer;
        public TextMeshProUGUI timerLabel;

        private bool _isImproved;
        private bool _isUnlocked;
        private DateTime _nextSpinTime;
        private Sequence _freeSpinShakeSequence;

        /// <summary>
        /// Unity stops coroutines when the object is disabled, so the refresh loop is started again
        /// on each enable.
        /// </summary>
        protected void OnEnable() {
            StartCoroutine(UpdateUIRoutine());
        }

        protected void Start() {
            button.onClick.AddListener(() => pressedSignal.Dispatch());

            // Free Spin banner animation
            _freeSpinShakeSequence = DOTween.Sequence().SetUpdate(true).SetLoops(-1) // play a shake clip, then after the delay repeat indefinitely
                .AppendInterval(1.5f) // then delay
                .Append(freeSpinBanner.transform.DORotate(new Vector3(0, 0, 10), 0.05f).SetEase(Ease.OutQuad))
                .Append(freeSpinBanner.transform.DORotate(new Vector3(0, 0, -10), 0.1f).SetEase(Ease.InOutQuad))
                .Append(freeSpinBanner.transform.DORotate(new Vector3(0, 0, 10), 0.1f).SetEase(Ease.InOutQuad))
                .Append(freeSpinBanner.transform.DORotate(new Vector3(0, 0, -10), 0.1f).SetEase(Ease.InOutQuad))
                .Append(freeSpinBanner.transform.DORotate(new Vector3(0, 0, 10), 0.1f).SetEase(Ease.InOutQuad))
                .Append(freeSpinBanner.transform.DORotate(new Vector3(0, 0, -10), 0.1f).SetEase(Ease.InOutQuad))
                .Append(freeSpinBanner.transform.DORotate(new Vector3(0, 0, 0), 0.05f).SetEase(Ease.InQuad))
                .AppendInterval(1.5f);
        }

        protected void OnDestroy() {
            _freeSpinShakeSequence.Kill();
        }

        public void Configure(bool isImproved) {
            _isImproved = isImproved;
            UpdateUI();
        }

        public void SetUnlockedState(bool isUnlocked) {
            _isUnlocked = isUnlocked;
            UpdateUI();
        }

        public void SetNextSpinTime(DateTime nextSpinTime) {
            _nextSpinTime = nextSpinTime;
            UpdateUI();
        }

        private IEnumerator UpdateUIRoutine() {
            var waitInstruction = new WaitForSecondsRealtime(0.25f);
            while(true) {
                UpdateUI();
                yield return waitInstruction;
            }
        }

        private void UpdateUI() {
            // The next spin time is compared with UtcNow, so callers must pass a UTC time. Until
            // one is set, the default DateTime counts as a free spin being available.
            bool isFreeSpinAvailable = DateTime.UtcNow >= _nextSpinTime;
            bool shouldShowTimer = _isImproved && !isFreeSpinAvailable;
            // For example, a locked button whose free spin is ready still shows the disabled
            // container, because !_isUnlocked alone is enough.
            bool shouldShowDisabledButton = shouldShowTimer || !_isUnlocked;

            if(_isImproved) {
                TimeSpan timeUntilSpin = _nextSpinTime - DateTime.UtcNow;
                timerLabel.text = timeUntilSpin.Hours > 0
                    ? $"{L.Format(LocaKeys.WHEEL_ingame_button_spin_wait)}\n{timeUntilSpin.Hours:D2}:{timeUntilSpin.Minutes:D2}:{timeUntilSpin.Seconds:D2}"
                    : $"{L.Format(LocaKeys.WHEEL_ingame_button_spin_wait)}\n{timeUntilSpin.Minutes:D2}:{timeUntilSpin.Seconds:D2}";
            }

            // The timer is also hidden while the button is locked, even when a spin is blocked.
            timerLabel.gameObject.SetActive(_isImproved && !isFreeSpinAvailable && _isUnlocked);
            freeSpinBanner.SetActive(isFreeSpinAvailable);
            wheelButtonEnableContainer.SetActive(!shouldShowDisabledButton);
            wheelButtonDisableContainer.SetActive(shouldShowDisabledButton);
        }
    }
}
