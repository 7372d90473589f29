/*
 * Modal shown for a completed daily challenge. Configure shows the objective at full count and the
 * reward, resets both panels to fixed starting states and disables the claim button. It then
 * starts a tween sequence that, after a one-second delay, crossfades from objective to reward over
 * one second and enables claiming at the end. Claiming only dismisses.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class DailyChallengeRewardDialogRoot : foundation.AnimatedModalSceneRoot
	{
		[Inject] protected IDailyChallengeItemDescriptionsConfig _dailyChallengeItemDescriptionConfig;
		[Inject] protected IBoostDescriptionConfig _boostDescriptionConfig;
		[Inject] protected ConfigService _configService;

		public Button claimButton;
		public CanvasGroup objectivePanel;
		public TextMeshProUGUI objectiveCountLabel;
		public Image objectiveIcon;
		public CanvasGroup rewardPanel;
		public TextMeshProUGUI rewardCountLabel;
		public Image rewardIcon;
		public TextMeshProUGUI confuziusQuoteLabel;

		private DailyChallengeConfig _dailyChallengeConfig;
		private DailyChallengeItemDescription _itemDescription;

		public void Configure(IDailyChallengeInventoryReadonly dailyChallengeInventory) {
			_dailyChallengeConfig = _configService.GetConfig<DailyChallengeConfig>();
			_itemDescription = _dailyChallengeItemDescriptionConfig.GetDescriptionByIndex(dailyChallengeInventory.GetObjective());

			// Both numbers are levelsRequired, so the objective always reads as complete, for
			// example 5 of 5.
			objectiveCountLabel.text = L.Format(LocaKeys.GENERAL_x_of_y_label, _dailyChallengeConfig.levelsRequired, _dailyChallengeConfig.levelsRequired);
			objectiveIcon.sprite = _itemDescription.dailyChallengeDialogIcon;
			objectivePanel.alpha = 1; // manually override the alpha to make sure the objective always starts at this state
			objectivePanel.gameObject.SetActive(true); // also force activating this if it was deactivated

			rewardCountLabel.text = L.Format(LocaKeys.GENERAL_x_label, dailyChallengeInventory.GetReward().count);
			rewardIcon.sprite = _boostDescriptionConfig.GetDescriptionForType(dailyChallengeInventory.GetReward().type).icon;
			rewardPanel.alpha = 0; // manually override the alpha to make sure the reward always starts at this state
			rewardPanel.gameObject.SetActive(false); // also force deactivating this if it was activated before.

			confuziusQuoteLabel.text = L.Format($"{_itemDescription.nameKey}_quote");

			claimButton.AddClickListener (HandleClaimButtonClicked);
			// The button stays disabled until the transition finishes, so the reward cannot be
			// claimed before it is visible.
			claimButton.interactable = false;

			AnimateTransition();
		}
		private void AnimateTransition() {
			// Positions are in seconds: both fades start at 1 and last 1, and at 2 the faded-out
			// objective panel is deactivated and the claim button becomes interactable.
			var seq = TweenFactory.UISequence()
							.Insert(1, objectivePanel.DOFade(0, 1))
							.Insert(1, rewardPanel.DOFade(1, 1))
							.InsertCallback(1, () => { rewardPanel.gameObject.SetActive(true); })
							.InsertCallback(2, () => {
								objectivePanel.gameObject.SetActive(false);
								claimButton.interactable = true; });
		}

		private void HandleClaimButtonClicked() {
			Dismiss();
		}
	}
}
