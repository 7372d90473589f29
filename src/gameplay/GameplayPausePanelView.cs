/*
 * Fills the pause panel. It shows the objective's menu icon and a localized "verb goal" sentence,
 * and passes the tier header config to the tier title panel. It also switches between two sets of
 * buttons depending on whether restarting is allowed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	using city;

	public class GameplayPausePanelView : MonoBehaviour
	{
		public Button quitButton;
		public Button restartButton;
		public Button continueButton;
		public Button altQuitButton;
		public Button altContinueButton;

		public TextMeshProUGUI objectiveText;
		public Image objectiveIcon;
		public ObjectiveDescriptionsConfig objectiveDescriptionsConfig;

		public Toggle musicToggle;
		public Toggle sfxToggle;

		public GameplayTierTitlePanel TierTitlePanel;

		public void SetLevelObjective(ObjectiveType objectiveType, int goal)
		{
			ObjectiveDescription objectiveDescription = objectiveDescriptionsConfig.GetConfig(objectiveType);
			objectiveIcon.sprite = objectiveDescription.menuIcon;
			// The localized verb comes first and the goal text second, joined by one space.
			objectiveText.text = string.Format(
				"{0} {1}",
				LocalizationHelpers.GetObjectiveVerb(objectiveType),
				LocalizationHelpers.GetObjectiveGoal(objectiveType, goal)
			);

		}

		public void SetupLabel(GameplayTierTitlePanel.Config config)
		{
			TierTitlePanel.SetupHeader(config);
		}

		public void SetRestartEnabled(bool isRestartEnabled)
		{
			// When restart is enabled, quit, restart and continue are shown. Otherwise only the
			// alternate quit and continue buttons are shown. Exactly one of the two sets is
			// visible at a time.
			quitButton.gameObject.SetActive(isRestartEnabled);
			restartButton.gameObject.SetActive(isRestartEnabled);
			continueButton.gameObject.SetActive(isRestartEnabled);
			
			altQuitButton.gameObject.SetActive(!isRestartEnabled);
			altContinueButton.gameObject.SetActive(!isRestartEnabled);
		}
	}
}
