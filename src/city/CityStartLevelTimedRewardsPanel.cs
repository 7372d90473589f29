/*
 * Builds and drives the row of timed reward icons shown at level start, optionally led by a coffee
 * rush item, along with a shared tooltip. Setup must run first: it fills the item list, builds the
 * paused tooltip tween, wires the close buttons and starts a coroutine. Every 0.3 seconds the
 * coroutine ticks each item's timer and the open tooltip's countdown. When no item still reports
 * itself visible, it hides the tooltip and dispatches allRewardsTimedOutSignal. Tapping an icon
 * fills one of two tooltip variants and plays the shared tooltip sequence forward; closing plays
 * it backwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Signals;
using fenlevio.application;
using fenlevio.foundation;



namespace fenlevio.city
{
	public class CityStartLevelTimedRewardsPanel : MonoBehaviour
	{
		/// <summary>
		/// endTime is compared against the monotonic clock of dateTimeService for the tooltip
		/// countdown. rewardTypes decides which bonus icons the coffee rush tooltip shows.
		/// </summary>
		public struct CityStartLevelCoffeeRushSetUpVo
		{
			public bool hasCoffeeRush;
			public IDateTimeService dateTimeService;
			public DateTime endTime;
			public List<RewardItemConfig> rewardTypes;
		}

		public readonly Signal allRewardsTimedOutSignal = new Signal();

		public CityStartLevelCoffeeRushItem coffeeRushItem;
		public CanvasGroup canvasGroup;
		public Transform itemContainer;
		public Transform tooltipContainer;
		/// <summary>
		/// Pre-placed item slots. Active reward types beyond the slots that can be filled are not
		/// shown.
		/// </summary>
		public List<CityStartLevelTimedRewardItem> items = new List<CityStartLevelTimedRewardItem>(5);
		public TimedRewardsVerticalLayoutOverrides verticalLayoutOverrides;

		[Header("Normal tooltip")]
		public GameObject toolTipParent;
		public TextMeshProUGUI tooltipTitleLabel;
		public TextMeshProUGUI tooltipDescriptionLabel;
		public TextMeshProUGUI tooltipTimerLabel;
		public Image tooltipIcon;
		public Button tooltipCloseButton;

		[Header("Coffee rush tooltip")]
		public GameObject coffeeRushToolTipParent;
		public TextMeshProUGUI coffeeRushTooltipTimerLabel;
		public Button coffeeRushToolTipCloseButton;
		public Image[] coffeeRushBonuses;

		ITimedRewardService _timedRewardService;
		ITimedRewardDescriptionConfig _timedRewardDescriptionConfig;
		/// <summary>
		/// Items actually in use, in display order: the coffee rush item first when present, then
		/// the filled slots. The show stagger and the countdown loop both iterate this list.
		/// </summary>
		readonly List<ICityStartLevelItem> _timedRewardItems = new List<ICityStartLevelItem>();
		Sequence _tooltipSequence;
		/// <summary>
		/// Stays None until an icon is tapped, which keeps UpdateTooltipTimer from querying the
		/// service for the normal tooltip.
		/// </summary>
		TimedRewardType _tooltipType;
		CityStartLevelCoffeeRushSetUpVo _coffeeRushSetUp;

		public void Setup(ITimedRewardService timedRewardService, ITimedRewardDescriptionConfig timedRewardDescriptionConfig, CityStartLevelCoffeeRushSetUpVo coffeeRushSetUpVo)
		{
			_timedRewardService = timedRewardService;
			_timedRewardDescriptionConfig = timedRewardDescriptionConfig;
			_coffeeRushSetUp = coffeeRushSetUpVo;

			SetupItems();
			CreateTooltipSequence();

			tooltipCloseButton.AddClickListener(HandleTooltipCloseButton);
			coffeeRushToolTipCloseButton.AddClickListener(HandleTooltipCloseButton);
			StartCountdownRoutine();
		}

		public Tween CreateShowAnimation()
		{
			var sequence = TweenFactory.UISequence();
			for (int i = 0; i < _timedRewardItems.Count; i++)
			{
				var item = _timedRewardItems[i];
				// Staggers the item fades by 0.05 s each, e.g. the third item starts at 0.1 s.
				sequence.Insert(i * 0.05f, item.CreateShowSequence());
			}
			return sequence;
		}

		public Tween CreateHideAnimation()
		{
			return TweenFactory.UISequence()
				.Append(canvasGroup.DOFade(0, 0.3f))
				.AppendCallback(DisableGameObject);
		}

		protected void OnDisable()
		{
			// The tooltip sequence has auto-kill turned off, so it is killed here when the panel
			// is disabled.
			if (_tooltipSequence != null)
			{
				_tooltipSequence.Kill();
			}
		}

		void DisableGameObject()
		{
			gameObject.SetActive(false);
		}

		void StartCountdownRoutine()
		{
			StartCoroutine(CountdownRoutine());
		}

		IEnumerator CountdownRoutine()
		{
			// Skips one frame, so the first tick runs on the next frame rather than inside Setup.
			yield return null;

			var waitInstruction = new ReusableWaitForSecondsRealtime(0.3f);
			// Starts true so the body runs at least once; each pass recomputes it as an OR over
			// all items. With no items, the loop runs once and then signals the timeout.
			bool isAnyItemVisible = true;
			while (isAnyItemVisible)
			{
				isAnyItemVisible = false;
				for (int i = 0; i < _timedRewardItems.Count; i++)
				{
					var item = _timedRewardItems[i];
					item.UpdateTimer();
					isAnyItemVisible |= item.IsVisible();
				}

				UpdateTooltipTimer();

				// The wait instruction is created once before the loop and reused on every pass.
				yield return waitInstruction;
			}

			HideTooltip();
			allRewardsTimedOutSignal.Dispatch();
		}

		void UpdateTooltipTimer()
		{
			// The normal tooltip countdown updates only after a reward type has been chosen and
			// while that tooltip is shown.
			if (_tooltipType != TimedRewardType.None && toolTipParent.activeInHierarchy)
			{
				var timeRemaining = _timedRewardService.GetRewardTimeRemaining(_tooltipType);
				tooltipTimerLabel.text = timeRemaining.ToLabelText(TimeSpanExtensions.ForceLevel.Minutes);
			}

			if (coffeeRushToolTipParent.activeInHierarchy)
			{
				// The coffee rush countdown is endTime minus the monotonic clock, not a value from
				// the timed reward service.
				var now = _coffeeRushSetUp.dateTimeService.Now(DateTimeType.Monotonic);
				var remainingTime = _coffeeRushSetUp.endTime - now;
				coffeeRushTooltipTimerLabel.text = remainingTime.ToLabelText(TimeSpanExtensions.ForceLevel.None);
			}
		}

		void SetupItems()
		{
			bool hasCoffeeRush = _coffeeRushSetUp.hasCoffeeRush;
			coffeeRushItem.gameObject.SetActive(hasCoffeeRush);
			if (hasCoffeeRush)
			{
				coffeeRushItem.Setup(_coffeeRushSetUp);
				coffeeRushItem.tappedIconSignal.AddListener(HandleTappedCoffeeRushIcon);
				_timedRewardItems.Add(coffeeRushItem);
			}

			var rewardTypes = _timedRewardService.GetActiveRewardTypes();
			if (items.Count < rewardTypes.Count)
			{
				SBDebug.LogWarning("Not enough start level timed rewards items to diplay all timed rewards");
			}

			int j = 0;
			for (int i = 0; i < items.Count; i++)
			{
				var item = items[i];
				// With coffee rush active, slot 0 stays hidden and coffeeRushItem takes its place,
				// while j counts the reward types used. Example: coffee rush on, 3 types, 5 slots
				// gives slot 0 hidden, slots 1 to 3 showing types 0 to 2, and slot 4 hidden.
				bool hasCoffeeRushNotTimedReward = hasCoffeeRush && i == 0;
				if (j >= rewardTypes.Count || hasCoffeeRushNotTimedReward)
				{
					item.gameObject.SetActive(false);
				}
				else
				{
					var type = rewardTypes[j];
					item.gameObject.SetActive(true);
					item.Setup(type, _timedRewardService, _timedRewardDescriptionConfig);
					// Listeners are added here and never removed in this class, so Setup is meant
					// to run once per panel.
					item.tappedIconSignal.AddListener(HandleTappedIcon);
					_timedRewardItems.Add(item);
					j++;
				}
			}

			// Runs after every slot's active state is final.
			verticalLayoutOverrides.UpdateVerticalLayout();
		}

		void HandleTappedCoffeeRushIcon()
		{
			ShowCoffeeRushTooltip();
		}


		void HandleTappedIcon(TimedRewardType type)
		{
			ShowTooltip(type);
		}

		void HandleTooltipCloseButton()
		{
			HideTooltip();
		}

		void CreateTooltipSequence()
		{
			// Paused and not auto-killed, so the same sequence can be played forward to open and
			// backwards to close any number of times. Forward, the tooltip grows from scale 0 to
			// its current scale while the item row shrinks to 0.
			_tooltipSequence = TweenFactory.UISequence()
				.Pause()
				.SetAutoKill(false)
				.Join(tooltipContainer.DOScale(0, 0.2f)
					.From()
					.SetEase(Ease.OutBack))
				.Join(itemContainer.DOScale(0, 0.2f)
					.SetEase(Ease.InOutQuad));
		}

		void ShowTooltip(TimedRewardType type)
		{
			// Only one tooltip variant is active at a time, and both share _tooltipSequence.
			toolTipParent.SetActive(true);
			coffeeRushToolTipParent.SetActive(false);


			_tooltipType = type;

			tooltipTitleLabel.text = LocalizationHelpers.GetTimedRewardTitle(type);
			tooltipDescriptionLabel.text = LocalizationHelpers.GetTimedRewardDescription(type);
			tooltipIcon.sprite = _timedRewardDescriptionConfig.GetConfigTimedRewardItemType(type).timerSprite;
			// Called before playing so the label shows the current time at once instead of waiting
			// up to 0.3 s for the next tick.
			UpdateTooltipTimer();
			tooltipCloseButton.interactable = true;

			_tooltipSequence.PlayForward();
		}

		void ShowCoffeeRushTooltip()
		{
			toolTipParent.SetActive(false);
			coffeeRushToolTipParent.SetActive(true);

			for (int i = 0; i < coffeeRushBonuses.Length; i++)
			{
				var image = coffeeRushBonuses[i];
				var rewardTypes = _coffeeRushSetUp.rewardTypes;

				// Bonus images beyond the configured reward count are hidden, e.g. 4 images and 2
				// reward types show images 0 and 1 only.
				bool active = i < rewardTypes.Count;
				image.gameObject.SetActive(active);

				if (active)
				{
					var rewardType = rewardTypes[i];
					var timedRewardType = rewardType.GetTimedRewardType();
					var configEntry = _timedRewardDescriptionConfig.GetConfigTimedRewardItemType(timedRewardType);
					image.sprite = configEntry.iconSprite;
				}
			}

			coffeeRushToolTipCloseButton.interactable = true;
			UpdateTooltipTimer();
			_tooltipSequence.PlayForward();
		}

		void HideTooltip()
		{
			// The close buttons stay non-interactable while hidden, and each Show method turns its
			// own button back on.
			tooltipCloseButton.interactable = false;
			coffeeRushToolTipCloseButton.interactable = false;
			_tooltipSequence.PlayBackwards();
		}
	}
}
