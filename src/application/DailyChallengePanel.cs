/*
 * Shows the daily challenge HUD panel. Setup hides the panel and shows it again only when the
 * challenge is valid and not collected, and either time remains or the quests flag is off. It then
 * fills in the completed count, the objective icon and the countdown, and binds the details
 * button. GetItemLocation and UpdateTimer serve callers after that.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
	public class DailyChallengePanel : MonoBehaviour
	{
		public ButtonSignal detailsButtonPressedSignal = new ButtonSignal();

		public Button getDetailsButton;
		public TMPro.TextMeshProUGUI countLabel;
		public Image objectiveIcon;
		public city.DailyChallengeTimerPanel dailyChallengeTimerPanel;

		private Camera _UICamera;

		public void Setup(
			IDailyChallengeInventoryReadonly dailyChallengeInventory, DailyChallengeConfig dailyChallengeConfig, 
			IDailyChallengeItemDescriptionsConfig descriptionConfig, IDateTimeService dateTimeService, FeatureFlags featureFlags, 
			Camera UICamera)
		{
			_UICamera = UICamera;

			// Hiding first means every path that skips the active setup leaves the panel hidden.
			gameObject.SetActive(false);
			var timeUp = dailyChallengeInventory.TimeUp(dateTimeService.Now(DateTimeType.Local));
			if (dailyChallengeInventory.IsValid() && !dailyChallengeInventory.GetCollected())
			{
				if (!timeUp || !featureFlags.quests) { //when quest are enabled weneed to hide the panel until new quest gives us new dialily challege
					SetupActiveDailyChallengePanel(dailyChallengeInventory, dailyChallengeConfig, descriptionConfig, dateTimeService);
				}
			}
		}

		/// <summary>
		/// Projects the objective icon's world position through the UI camera stored in Setup, so
		/// Setup must have run before this is called.
		/// </summary>
		public Vector2 GetItemLocation() {
			var worldCoord = objectiveIcon.transform.position;
			return _UICamera.WorldToScreenPoint(worldCoord);
		}

		private void SetupActiveDailyChallengePanel(IDailyChallengeInventoryReadonly dailyChallengeInventory,
			DailyChallengeConfig dailyChallengeConfig, IDailyChallengeItemDescriptionsConfig descriptionConfig,
			IDateTimeService dateTimeService)
		{
			// enable panel
			gameObject.SetActive(true);

			// update count
			var completedCount = dailyChallengeConfig.levelsRequired - dailyChallengeInventory.GetRemainingNodes().Count;
			// The completed count is the required levels minus the nodes still remaining; for
			// example, 5 required with 2 remaining shows 3 of 5.
			countLabel.text = L.Format(LocaKeys.GENERAL_x_of_y_label, completedCount, dailyChallengeConfig.levelsRequired);

			// update icon
			objectiveIcon.sprite = descriptionConfig.GetDescriptionByIndex(dailyChallengeInventory.GetObjective()).hudIcon;

			//Setup timer
			dailyChallengeTimerPanel.Setup(dateTimeService, dailyChallengeInventory.GetRefreshTime());

			// subscribe to button press on the expand icon
			detailsButtonPressedSignal.BindToButton(getDetailsButton);
		}

		public void UpdateTimer(TimeSpan remainingTime) {
			dailyChallengeTimerPanel.UpdateTimerLabel(remainingTime);
		}
	}
}
