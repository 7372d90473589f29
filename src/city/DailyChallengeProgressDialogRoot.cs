/*
 * Modal showing the current daily challenge. Configure fills in objective progress, icon, reward,
 * explanation and countdown, subscribes to the city's daily challenge tick and time-up signals,
 * and wires the buttons; OnDestroy unsubscribes. Close, back and time-up dismiss with Cancel,
 * while the go-to-level button dismisses with ShowMe for the caller to act on.
 */
using TMPro;
using UnityEngine.UI;
using fenlevio.application;

namespace fenlevio.city
{
	public class DailyChallengeProgressDialogRoot : foundation.AnimatedModalSceneRoot<DailyChallengeProgressDialogRoot.UserAction>
	{
		[Inject] protected IDailyChallengeItemDescriptionsConfig _dailyChallengeItemDescriptionConfig;
		[Inject] protected IBoostDescriptionConfig _boostDescriptionConfig;
		[Inject] protected ConfigService _configService;
		[Inject] protected CitySignals _citySignals;
		[Inject] protected IDateTimeService _dateTimeService;

		public enum UserAction { Cancel, ShowMe}

		public Button closeButton;
		public Button goToLevelButton;
		public TextMeshProUGUI objectiveCountLabel;
		public Image objectiveIcon;
		public TextMeshProUGUI rewardCountLabel;
		public Image rewardIcon;
		public TextMeshProUGUI explanationLabel;
		public DailyChallengeTimerPanel dailyChallengeTimerPanel;

		public void Configure(application.IDailyChallengeInventoryReadonly dailyChallengeInventory) {
			var dailyChallengeConfig = _configService.GetConfig<DailyChallengeConfig>();
			var requirement = dailyChallengeConfig.levelsRequired;
			// With 5 levels required and 5 nodes still remaining, the label reads 0 of 5.
			var completedCount = requirement - dailyChallengeInventory.GetRemainingNodes().Count;

			objectiveCountLabel.text = L.Format(LocaKeys.GENERAL_x_of_y_label, completedCount, requirement);
			objectiveIcon.sprite = _dailyChallengeItemDescriptionConfig.GetDescriptionByIndex(dailyChallengeInventory.GetObjective()).dailyChallengeDialogIcon;

			// These listeners sit on shared signals and must be removed in OnDestroy, or they
			// would keep calling into the destroyed dialog.
			_citySignals.dailyChallengeSignals.tickDailyChallenge.AddListener(UpdateTimer);
			_citySignals.dailyChallengeSignals.timeUpDailyChallenge.AddListener(OnTimesUp);

			// The panel starts with a value computed from the current time; after that, updates
			// come from the tick signal.
			dailyChallengeTimerPanel.Setup(_dateTimeService, dailyChallengeInventory.GetRefreshTime());
			rewardCountLabel.text = L.Format(LocaKeys.GENERAL_x_label, dailyChallengeInventory.GetReward().count);
			rewardIcon.sprite = _boostDescriptionConfig.GetDescriptionForType(dailyChallengeInventory.GetReward().type).icon;
			explanationLabel.text = L.Format(LocaKeys.DAILY_CHALLENGE_collect_for, requirement);

			closeButton.AddClickListener(HandleCloseButtonClicked);
			goToLevelButton.AddClickListener(HandleGoToLevelButtonClicked);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			_citySignals.dailyChallengeSignals.tickDailyChallenge.RemoveListener(UpdateTimer);
			_citySignals.dailyChallengeSignals.timeUpDailyChallenge.RemoveListener(OnTimesUp);
		}

		//  EVENT HANDLING
		protected override bool HandleBackButton()
		{
			Dismiss(UserAction.Cancel);
			return true;
		}

		//  EVENT HANDLING
		private void HandleCloseButtonClicked()
		{
			Dismiss(UserAction.Cancel);
		}

		private void HandleGoToLevelButtonClicked()
		{
			Dismiss(UserAction.ShowMe);
		}

		private void UpdateTimer(System.TimeSpan timeRemaining) {
			// Ticks can still arrive between dismissal and destruction, so updates are skipped
			// once the dialog is dismissed.
			if (!IsDismissed()){
				dailyChallengeTimerPanel.UpdateTimerLabel(timeRemaining);
			}
		}

		private void OnTimesUp(string uuid) {
			// This guard stops a time-up that arrives after dismissal from dismissing the dialog a
			// second time.
			if(!IsDismissed()){
				Dismiss(UserAction.Cancel);
			}
		}
	}
}
