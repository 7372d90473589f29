/*
 * Tooltip that counts down to a given end time, with a button that raises openInfoButtonPressed
 * and a button that closes it. SetUp wires the camera, clock and buttons and starts the pop-in
 * animation. Update then refreshes the timer label each frame from the monotonic clock until the
 * time runs out, and the tooltip closes itself at that point if it is visible. The pop-in is
 * tracked through _tooltipRoutine and _tooltipSequence so a new show or a close can cancel it.
 */
using System;
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CoffeeRushTooltip : MonoBehaviour
    {
        [Header("General")]
        public Canvas toolTipCanvas;
        public Transform tooltipParentPanel;
        public TextMeshProUGUI timerLabel;

        public Button openInfoButton;
        public Button closeTooltipButton;

        public ButtonSignal openInfoButtonPressed = new ButtonSignal();

        private IDateTimeService _dateTimeService;

        private DateTime _endOfCountDown;
        /// <summary>
        /// False until SetUp runs, so Update does nothing before _dateTimeService is assigned.
        /// </summary>
        private bool _isCountingTowardsCountDown;

        private Sequence _tooltipSequence;
        private Coroutine _tooltipRoutine;

        public void SetUp(IDateTimeService dateTimeService, Camera buttonRaycastCamera, DateTime endOfCountDown)
        {
            _dateTimeService = dateTimeService;

            toolTipCanvas.worldCamera = buttonRaycastCamera;

            _endOfCountDown = endOfCountDown;

            openInfoButton.AddClickListener(HandleOpenInfoButtonPressed);
            closeTooltipButton.AddClickListener(HandleCloseTooltipButtonPressed);

            bool isCountingDown = endOfCountDown > _dateTimeService.Now(DateTimeType.Monotonic);
            tooltipParentPanel.gameObject.SetActive(isCountingDown);

            _isCountingTowardsCountDown = true;

            ShowTooltipAnimation();
        }

        public void CloseTooltip()
        {
            KillTooltipShowingAnimation();

            // The close listener is removed while the shrink tween plays, so further taps start no
            // second close. It is added back when the tween completes.
            closeTooltipButton.onClick.RemoveAllListeners();

            // The scale is saved so the panel can be restored to full size after shrinking to
            // zero, ready to be shown again.
            var currentScale = tooltipParentPanel.localScale;

            // This close sequence is not stored in _tooltipSequence, so
            // KillTooltipShowingAnimation does not stop it.
            TweenFactory.UISequence()
                .Append(tooltipParentPanel.DOScaleX(0, 0.2f).SetEase(Ease.InBack))
                .Join(tooltipParentPanel.DOScaleY(0, 0.2f))
                .OnComplete(() =>
                {
                    tooltipParentPanel.gameObject.SetActive(false);
                    tooltipParentPanel.localScale = currentScale;
                    closeTooltipButton.AddClickListener(HandleCloseTooltipButtonPressed);
                });
        }

        Coroutine ShowTooltipAnimation()
        {
            KillTooltipShowingAnimation();
            _tooltipRoutine = StartCoroutine(ShowTooltipAnimationRoutine());
            return _tooltipRoutine;
        }

        void KillTooltipShowingAnimation()
        {
            // The sequence is killed only while the routine is still tracked. Once the routine
            // completes, both fields are already null.
            if (_tooltipRoutine != null)
            {
                StopCoroutine(_tooltipRoutine);
                _tooltipRoutine = null;
                if (_tooltipSequence != null)
                {
                    _tooltipSequence.Kill();
                }
            }
        }

        public IEnumerator ShowTooltipAnimationRoutine()
        {
            tooltipParentPanel.gameObject.SetActive(true);

            // From() scales the panel up from 0 to its current scale. It starts after 0.5 seconds
            // and lasts 0.2 seconds, with OutBack easing on X.
            _tooltipSequence = TweenFactory.CityMapSequence()
                .Insert(0.5f, tooltipParentPanel.DOScaleX(0, 0.2f).From().SetEase(Ease.OutBack))
                .Insert(0.5f, tooltipParentPanel.DOScaleY(0, 0.2f).From());

            yield return _tooltipSequence.WaitForCompletion();

            _tooltipSequence = null;
            _tooltipRoutine = null;
        }

        protected void Update()
        {
            if (_isCountingTowardsCountDown)
            {
                DateTime nowInMono = _dateTimeService.Now(DateTimeType.Monotonic);
                TimeSpan timeRemaining = _endOfCountDown.Subtract(nowInMono);
                // The label is written before the end check, so the last frame shows the zero or
                // negative remaining time.
                timerLabel.text = timeRemaining.ToLabelText(TimeSpanExtensions.ForceLevel.Hours);

                if (timeRemaining.Ticks <= 0f)
                {
                    OnCountDownEnded();
                }
            }
        }

        void OnCountDownEnded()
        {
            // Clearing the flag stops Update, so the label keeps its last value.
            _isCountingTowardsCountDown = false;

            if (tooltipParentPanel.gameObject.activeInHierarchy)
            {
                CloseTooltip();
            }
        }

        void HandleOpenInfoButtonPressed()
        {
            openInfoButtonPressed.Dispatch();
        }

        void HandleCloseTooltipButtonPressed()
        {
            CloseTooltip();
        }
    }
}
