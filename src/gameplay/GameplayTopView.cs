/*
 * Drives the top gameplay bar. Most methods forward score, level name, objective progress and
 * competition collection to child panels or labels. Setup shows either the timed-reward booster
 * row or the gathered-resources panel. For each active booster it keeps the icon's object active
 * but disables its Image until the matching Show method enables it. An inactive booster's icon is
 * deactivated, and the Show methods only re-enable the Image, so they cannot bring that icon back.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class GameplayTopView : MonoBehaviour
	{
		public ResourceListPanel gatheredResources;
		public ResourceDescriptionConfig resourceDescriptionConfig;
		public GameplayObjectiveProgressView objectiveProgressView;
		public CompetitionResourceGameplayUIPanel competitionResourcePanel;
		public TextMeshProUGUI scoreLabel;
		public TextMeshProUGUI levelNameLabel;
		public GameObject scoreContainer;

		public Image timedRewardResourceIcon;
		public Image timedRewardCoinsIcon;
		public HorizontalLayoutGroup timedRewardsContainer;

		public void Setup(ITimedRewardStateProvider timedRewardStateProvider)
		{
			bool hasResourceBooster = timedRewardStateProvider.HasActiveRewardOfType(TimedRewardType.DoubleResources);
			bool hasCoinsBooster = timedRewardStateProvider.HasActiveRewardOfType(TimedRewardType.DoubleCoins);

			// If either booster is active, the resources panel is hidden completely in favour of
			// the booster row.
			bool showTimedRewardContainer = hasCoinsBooster || hasResourceBooster;
			timedRewardsContainer.gameObject.SetActive(showTimedRewardContainer);
			gatheredResources.gameObject.SetActive(!showTimedRewardContainer);

			if (timedRewardStateProvider.HasActiveRewardOfType(TimedRewardType.DoubleCoins))
			{
				// Disabling only the Image keeps the object active. It therefore still has a
				// position for GetTimedRewardCoinsWorldPosition and can later be revealed by
				// ShowActiveTimedRewardCoinsIcon.
				timedRewardCoinsIcon.enabled = false;
			}
			else
			{
				// The coins booster is not active, so its icon object is removed from the row
				// entirely.
				timedRewardCoinsIcon.gameObject.SetActive(false);
			}

			if (timedRewardStateProvider.HasActiveRewardOfType(TimedRewardType.DoubleResources))
			{
				// Same pattern as the coins icon: the Image is hidden but stays positioned until
				// ShowActiveTimedRewardResourceIcon.
				timedRewardResourceIcon.enabled = false;
			}
			else
			{
				timedRewardResourceIcon.gameObject.SetActive(false);
			}
		}

		public void UpdateObjectiveProgress(ObjectiveType objectiveType, int progress, int goal)
		{
			objectiveProgressView.ShowProgress(objectiveType, progress, goal);
		}
		
		public void UpdateScore(int score)
		{
			scoreLabel.text = L.FormatNumber(score);
		}

		public void UpdateGatheredResources(ResourceCollection resources)
		{
			gatheredResources.UpdateWithResources(resources, resourceDescriptionConfig, true, null);
		}

		public void UpdateLevelNameLabel(string levelNumberText)
		{
			string text = L.Format(LocaKeys.GAMEPLAY_pause_dialog_level_header, levelNumberText);
			levelNameLabel.text = text;
		}

		public void ResetCompetitionResourceAmount()
		{
			competitionResourcePanel.ResetAmount();
		}

		public void UpdateCompetitionResourceAmount(Vector2 origin, int amount, Camera gameplayCamera, Camera uiCamera)
		{
			// The panel takes amount before origin, the reverse of this method's parameter order.
			competitionResourcePanel.PlayCollectAnimation(amount, origin, gameplayCamera, uiCamera);
		}

		public Vector3 GetTimedRewardCoinsWorldPosition()
		{
			// This reads the icon's transform, so it returns a position even while the Image is
			// disabled.
			return timedRewardCoinsIcon.transform.position;
		}
		
		public Vector3 GetTimedRewardResourceWorldPosition()
		{
			return timedRewardResourceIcon.transform.position;
		}

		public void ShowActiveTimedRewardCoinsIcon()
		{
			timedRewardCoinsIcon.enabled = true;
		}
		
		public void ShowActiveTimedRewardResourceIcon()
		{
			timedRewardResourceIcon.enabled = true;
		}
	}
}
