/*
 * Fills the objective panel for a level. The icon comes from the descriptions config entry for the
 * objective type. The verb and goal texts come from the localization helpers, using the type and
 * the goal amount.
 */
using TMPro;
using UnityEngine.Assertions;
using UnityEngine.UI;
using fenlevio.gameplay.config;

 namespace fenlevio.gameplay
{
	public class ObjectivePanel : UnityEngine.MonoBehaviour
	{
		public ObjectiveDescriptionsConfig objectiveDescriptionsConfig;
		public Image obvjectiveIcon;
		public TextMeshProUGUI objectiveVerbLabel;
		public TextMeshProUGUI objectiveAmountLabel;

		public void Configure(LevelConfigProperties levelConfigProperties)
		{
			// Throws a UnityException before any field is written if the descriptions config is
			// unassigned.
			if (objectiveDescriptionsConfig == null)
			{
				throw new UnityEngine.UnityException("Objective descriptions config should be set");
			}
			
			var objectiveConfig = objectiveDescriptionsConfig.GetConfig(levelConfigProperties.objectiveType);
			
			obvjectiveIcon.sprite = objectiveConfig.menuIcon;
			objectiveVerbLabel.text = LocalizationHelpers.GetObjectiveVerb(levelConfigProperties.objectiveType);
			objectiveAmountLabel.text =
				LocalizationHelpers.GetObjectiveGoal(levelConfigProperties.objectiveType, levelConfigProperties.objectiveGoal);
		}
	}
}
