/*
 * Shows a city's badge set with its overall mastery progress. Awake creates one badge view per
 * entry in a fixed type order. Configure stores the progress source and city name, then fills
 * either the progress bar or the mastery stamp and binds each view to its badge. A tap on a badge
 * raises one of two signals depending on whether it has a reward to claim.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio
{
	public class CityBadgesPanel : MonoBehaviour
	{
		public ButtonSignal<CityBadge> unclaimedBadgeRewardTappedSignal = new ButtonSignal<CityBadge>();
		public ButtonSignal<CityBadge> badgeWithoutRewardTappedSignal = new ButtonSignal<CityBadge>();

		[SerializeField]
		public RectTransform progressPanel;
		[SerializeField]
		public Image progressBar;
		[SerializeField]
		public TMPro.TextMeshProUGUI progressLabel;
		[SerializeField]
		public RectTransform masteryPanel;
		[SerializeField]
		public CityBadgeBehaviour badgePrefab;
		[SerializeField]
		public RectTransform badgeContainer;
		[SerializeField]
		public CityBadgeDescriptionConfig cityBadgeDescriptionConfig;
		[SerializeField]
		public CanvasGroup masteryCanvasGroup;


		[Header("City-specific")]
		[SerializeField]
		public CityBadgeTooltipPanel tooltipPanel;
		protected readonly List<CityBadgeBehaviour> badges = new List<CityBadgeBehaviour>();
		/// <summary>
		/// Entry i pairs with badges[i]; Awake creates exactly one view per entry, so Configure can
		/// walk both lists together.
		/// </summary>
		private readonly CityBadge.Type[] BADGE_ORDER = new CityBadge.Type[]
		{
			CityBadge.Type.BeatAllTier1, CityBadge.Type.BeatAllTier2, CityBadge.Type.BeatAllTier3,
			CityBadge.Type.BuildAllBuildings, CityBadge.Type.UpgradeAllFactories,
			CityBadge.Type.DoAllTrades
		};
		private IMissionsProgressReadonly _missionsProgress; 

		private string _cityName; 

		protected void Awake()
		{
			if (tooltipPanel)
			{
				tooltipPanel.Hide();
				tooltipPanel.closeSignal.AddListener(() =>
				{
					tooltipPanel.Hide();
				});
			}

			// Views are created once here and reused by every later Configure call.
			for( var i = 0; i < BADGE_ORDER.Length; ++i )
			{
				var badge = UnityEngine.Object.Instantiate(badgePrefab);
				badge.transform.SetParent(badgeContainer, false);
				badge.badgeTappedSignal.AddListener(HandleBadgeTapped);
				badges.Add(badge);
			}
			// Instantiate copies the active state, so the clones made above stay active after the
			// prefab is hidden.
			badgePrefab.gameObject.SetActive(false);
		}

		public void Configure(CityBadgeCollection cityBadges, IMissionsProgressReadonly missionsProgress, string cityName)
		{
			_missionsProgress = missionsProgress;

			_cityName = cityName;

			// A null or empty collection hides the whole panel, yet the progress source and city
			// name stored above are still kept.
			var show = cityBadges != null && cityBadges.badges.Count > 0;
			gameObject.SetActive(show);
			if (!show)
			{
				return;
			}

			var totalPercentage = cityBadges.GetTotalCompletionPercentage();
			if (masteryPanel)
			{
				// Values of 100 or more swap the progress panel for the mastery panel, and the
				// stamp only animates when a city name was given.
				var showMastery = totalPercentage >= 100;
				progressPanel.gameObject.SetActive(!showMastery);
				masteryPanel.gameObject.SetActive(showMastery);
				if (showMastery && _cityName != null)
				{
					// After a 0.5 second delay the panel shrinks from 5x scale with an overshoot
					// and fades in, and the stamp sound plays at 0.55 seconds.
					TweenFactory.UISequence().SetRecyclable()
						.Insert(0.5f, masteryPanel.DOScale(5, 0.3f).From().SetEase(Ease.OutBack))
						.Insert(0.5f, masteryCanvasGroup.DOFade(0f, 0.1f).From())
						.InsertCallback(0.55f, () => { AudioEngine.Instance.PlaySFX(Sounds.UI.STAMP); });
				}
			}

			// Runs even when the mastery panel replaced the bar; for example, 40 gives a fill of
			// 0.4.
			progressBar.fillAmount = totalPercentage / 100f;
			progressLabel.text = L.Format(LocaKeys.CITY_mission_completionist_city_select_mastery_bar, totalPercentage);

			for( var i = 0; i < BADGE_ORDER.Length; ++i )
			{
				var type = BADGE_ORDER[i];
				badges[i].Configure(cityBadges.GetBadge(type), _missionsProgress.GetCityBadgeProgress(type), cityBadgeDescriptionConfig);
			}

		}

		public void HideTooltip()
		{
			if (tooltipPanel)
			{
				tooltipPanel.Hide();
			}
		}

		void HandleBadgeTapped(CityBadgeBehaviour badgeBehaviour)
		{
			var badge = badgeBehaviour.badge;
			AudioEngine.Instance.PlaySFX(Sounds.UI.SMALL_BUTTON_CLICK);

			// Only completed badges whose reward is not yet claimed take the reward path.
			// Incomplete badges and already-claimed ones open the tooltip instead.
			var unclaimedTappedReward = badge.IsCompleted && !_missionsProgress.GetCityBadgeProgress(badge.type).GetIsRewardClaimed();
			if (unclaimedTappedReward)
			{
				if (tooltipPanel)
				{
					tooltipPanel.Hide();
				}
				unclaimedBadgeRewardTappedSignal.Dispatch(badgeBehaviour.badge);
			}
			else
			{
				if (tooltipPanel)
				{
					tooltipPanel.Show(badgeBehaviour, _cityName);
				}
				badgeWithoutRewardTappedSignal.Dispatch(badgeBehaviour.badge);
			}

		}

		/// <summary>
		/// Calls to this method are removed at compile time unless the SPIRIT_BUBBLES_CI symbol is
		/// defined.
		/// </summary>
		[System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
		public void CI_HandleBadgeTapped(CityBadge.Type badgeType)
		{
			var badge = badges.Find(b => b.badge.type == badgeType);
			HandleBadgeTapped(badge);
		}
	}
}
