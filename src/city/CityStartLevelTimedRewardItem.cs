/*
 * Shows one active timed reward as an icon with a countdown label inside a horizontal row. The
 * owning panel calls Setup once, then polls UpdateTimer and IsVisible on a repeating schedule.
 * When the service reports no time left, the item fades out and shrinks its width to zero,
 * rebuilding the parent layout on every tween update so its neighbours slide into the gap. Only
 * after that does it report itself invisible. Taps are forwarded through tappedIconSignal together
 * with the reward type.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Signals;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class CityStartLevelTimedRewardItem : MonoBehaviour, ICityStartLevelItem
	{
		public readonly Signal<TimedRewardType> tappedIconSignal = new Signal<TimedRewardType>();
		public CanvasGroup canvasGroup;
		public Image icon;
		public TextMeshProUGUI timerLabel;
		public RectTransform rectTransform;
		public RectTransform parentLayoutGroup;
		public Button button;
		TimedRewardType _rewardType;

		bool _isVisible;

		/// <summary>
		/// Latches once the countdown reaches zero, so the hide sequence starts a single time and
		/// the service is not queried again.
		/// </summary>
		bool _hasReachedTimerEnd;
		ITimedRewardService _timedRewardService;
		Sequence _showSequence;

		public void Setup(TimedRewardType rewardType, ITimedRewardService timedRewardService, ITimedRewardDescriptionConfig timedRewardDescriptionConfig)
		{
			_rewardType = rewardType;
			_timedRewardService = timedRewardService;
			_isVisible = true;
			button.AddClickListener(HandleButtonClick);
			icon.sprite = timedRewardDescriptionConfig.GetConfigTimedRewardItemType(_rewardType).timerSprite;
			// Cleared so that no stale text shows before the first UpdateTimer call fills in the
			// label.
			timerLabel.text = string.Empty;
		}

		public Tween CreateShowSequence()
		{
			// From() fades the canvas group up from alpha 0 to its current alpha. The sequence is
			// kept so that UpdateTimer can complete it before starting the hide.
			_showSequence = TweenFactory.UISequence()
				.Append(canvasGroup.DOFade(0, 0.3f).From());
			return _showSequence;
		}

		public bool IsVisible()
		{
			return _isVisible;
		}

		public void UpdateTimer()
		{
			if (_hasReachedTimerEnd == false)
			{
				var timeRemaining = _timedRewardService.GetRewardTimeRemaining(_rewardType);
				timerLabel.text = timeRemaining.ToLabelText(TimeSpanExtensions.ForceLevel.Minutes);
				_hasReachedTimerEnd = timeRemaining.TotalMilliseconds <= 0;
				if (_hasReachedTimerEnd)
				{
					// Jumps the show fade to its end, so it cannot keep running against the hide
					// fade on the same canvas group.
					_showSequence.Complete();

					// The width goes to zero while the height is kept, e.g. a sizeDelta of (120,
					// 80) tweens to (0, 80). MarkAsInvisible runs only after both steps finish.
					TweenFactory.UISequence()
						.Append(canvasGroup.DOFade(0, 0.3f))
						.Append(rectTransform.DOSizeDelta(Vector2.Scale(rectTransform.sizeDelta, new Vector2(0, 1)), 0.3f).OnUpdate(RebuildHorizontalLayout))
						.AppendCallback(MarkAsInvisible);
				}
			}
		}

		void RebuildHorizontalLayout()
		{
			LayoutRebuilder.ForceRebuildLayoutImmediate(parentLayoutGroup);
		}

		void HandleButtonClick()
		{
			tappedIconSignal.Dispatch(_rewardType);
		}

		void MarkAsInvisible()
		{
			_isVisible = false;
		}
	}
}
