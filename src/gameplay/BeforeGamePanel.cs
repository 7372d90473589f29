/*
 * Panel shown before a level that fills the objective icon and its two labels from the level's
 * objective type and goal. Presses of the continue button are forwarded through a signal that is
 * bound in Awake.
 */
using fenlevio.gameplay.config;

namespace fenlevio.gameplay {
	using TMPro;
	using UnityEngine;
	using UnityEngine.UI;

	public class BeforeGamePanel : MonoBehaviour {
		public ObjectiveDescriptionsConfig objectiveDescriptionsConfig;

		public Image obvjectiveIcon;

		public TextMeshProUGUI objectiveTopLabel;
		public TextMeshProUGUI objectiveBottomLabel;

		public Button continueButton;
		public ButtonSignal continueButtonPressedSignal = new ButtonSignal();

		private void Awake() {
			this.continueButtonPressedSignal.BindToButton(this.continueButton);
		}

		public void Configure(LevelConfigProperties levelConfigProperties) {
			// Fails with an explicit exception instead of a null dereference when the inspector
			// reference is missing.
			if(objectiveDescriptionsConfig == null) throw new UnityException("Objective descriptions config should be set");
			var descriptionConfig = objectiveDescriptionsConfig.GetConfig(levelConfigProperties.objectiveType);

			obvjectiveIcon.sprite = descriptionConfig.menuIcon;
			objectiveTopLabel.text = LocalizationHelpers.GetObjectiveVerb(levelConfigProperties.objectiveType);
			// Only the bottom label uses the numeric goal; the top label depends on the objective
			// type alone.
			objectiveBottomLabel.text = LocalizationHelpers.GetObjectiveGoal(levelConfigProperties.objectiveType, levelConfigProperties.objectiveGoal);
		}

	}
}
