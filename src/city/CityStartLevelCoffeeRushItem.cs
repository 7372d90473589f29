/*
 * A countdown icon for a running coffee rush. Setup stores the end time and date-time service,
 * clears the label, marks the icon visible and wires the button to tappedIconSignal. UpdateTimer
 * needs Setup first, because it reads the service, and it compares the end time with the monotonic
 * clock. When the time runs out, it completes the show sequence, then fades the icon and collapses
 * its width while rebuilding the parent layout. After that, IsVisible returns false.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;
using Alsanor.Signals;

namespace fenlevio.city
{
    /// <summary>
    /// Kind of an icon for an active coffee rush item.
    /// It will not do anything until `CityStartLevelCoffeeRushItem::Setup` is called
    /// and no update calls are made before then.
    /// </summary>
    public class CityStartLevelCoffeeRushItem : MonoBehaviour, ICityStartLevelItem
    {
        public CanvasGroup canvasGroup;
        
        public Button button;
        
        public TextMeshProUGUI timerLabel;
        
        public RectTransform rectTransform;

        public RectTransform parentLayoutGroup;

        public readonly Signal tappedIconSignal = new Signal();
        bool _isVisible;
        /// <summary>
        /// Latches once the end is reached, so later UpdateTimer calls do nothing and the collapse
        /// animation starts only once.
        /// </summary>
        bool _hasReachedTimerEnd;
        /// <summary>
        /// Set by CreateShowSequence and completed when the timer ends, so the fade-in jumps to its
        /// end before the fade-out begins. It must exist before the timer reaches zero.
        /// </summary>
        Sequence _showSequence;
        DateTime _endTime;
        IDateTimeService _dateTimeService;

        /// <summary>
        /// Sets up the view.
        /// </summary>
        public void Setup(CityStartLevelTimedRewardsPanel.CityStartLevelCoffeeRushSetUpVo coffeeRushSetUp)
        {
            _endTime = coffeeRushSetUp.endTime;
            _dateTimeService = coffeeRushSetUp.dateTimeService;

            timerLabel.text = string.Empty;
            // Stays true until the collapse sequence runs its final callback.
            _isVisible = true;
            button.AddClickListener(new System.Action(HandleButtonClick));
        }

        private void HandleButtonClick()
        {
            tappedIconSignal.Dispatch();
        }

        public Tween CreateShowSequence()
        {
            _showSequence = TweenFactory.UISequence();
            _showSequence.Append(canvasGroup.DOFade(0, 0.3f).From());

            return _showSequence;
        }
        
        public bool IsVisible()
        {
            return _isVisible;
        }

        public void UpdateTimer()
        {
            if (!_hasReachedTimerEnd) {
                var now = _dateTimeService.Now(DateTimeType.Monotonic);
                var remainingTimespan = _endTime - now;
                timerLabel.text = remainingTimespan.ToLabelText(TimeSpanExtensions.ForceLevel.None);
                
                // The label is written first, and then the end check runs. For example, an end
                // time of 10:00:00 with a current time of 10:00:00.5 gives -500 ms, which ends the
                // timer.
                _hasReachedTimerEnd = remainingTimespan.TotalMilliseconds <= 0;

                /// shrink away if the coffee rush has finished
                if (_hasReachedTimerEnd) {
                    _showSequence.Complete();
                    TweenFactory.UISequence()
                        .Append(canvasGroup.DOFade(0.0f, 0.3f))
                        .Append(rectTransform.DOSizeDelta(Vector2.Scale(rectTransform.sizeDelta, new Vector2(0.0f, 1.0f)), 0.3f)
                                    .OnUpdate(RebuildHorizontalLayout))
                        .AppendCallback(() => _isVisible = false);
                }
            }
        }

        void RebuildHorizontalLayout()
        {
            // Forces an immediate layout pass on every tween update, so neighbouring items close
            // the gap as the width shrinks.
            LayoutRebuilder.ForceRebuildLayoutImmediate(parentLayoutGroup);
        }
    }
}
