/*
 * Lays out per-tier level rewards. Each tier item gets a state derived from the current tier, its
 * coin reward, builder presence and any daily challenge or competition data. When every tier is
 * beaten, the tier row is dimmed and a mastered section appears, optionally with the competition
 * multiplier and the daily challenge icon. Configure must run before CreateAnimation and the
 * highlight methods, which rely on the flags it stores. Each highlight method forwards to every
 * tier item and then plays the mastered section's own highlight where it applies.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.city
{
	public class LevelRewardsPanel : MonoBehaviour
	{
		/// <summary>
		/// Optional competition data: a null value hides the mastered multiplier. Only index 0 of
		/// tierMultipliers is read in this class.
		/// </summary>
		public class LevelRewardsCompetitionResourceVo {
			
			public Sprite competitionResourceIcon;
			public int[] tierMultipliers;
			public PowerUpType powerUpType;
		}

		public CanvasGroup tierItemsCanvasGroup;
		public CanvasGroup masteredCanvasGroup;
		public Image dailyChallengeIcon;
		public ResourceListElementHighlight dailyChallengeIconHighlight;
		public DailyChallengeItemDescriptionsConfig dailyChallengeItemDescriptionsConfig;
		public GameObject masteryDailyChallengeObject;
		public List<LevelRewardsPanelTierItem> tierItemList;
		public GameObject masteredCompetitionResourceMulitplierObject;
		public Image masteredCompetitionPowerupImage;
		public Image masteredCompetitionResourceImage;
		public TextMeshProUGUI masteredCompetitionResourceMultiplierLabel;
		public ResourceListElementHighlight masteredCompetitionResourceMultiplierHighlight;
		public PowerUpDescriptionConfig powerUpDescriptionConfig;

		bool _areAllTiersBeaten;
		bool _hasMasteryDailyChallengeItem;

		public void Configure(List<LevelTierRewards> oneTimeRewards, Dictionary<int, BuilderTierConfig> buildersPresence, 
			int currentTier, bool areAllTiersBeaten, bool isInDailyChallenge, int dailyChallendObjectiveId, LevelRewardsCompetitionResourceVo competitionResourceVo)
		{

			_areAllTiersBeaten = areAllTiersBeaten;
			for (int i = 0; i < tierItemList.Count; i++)
			{
				// Tiers are 1-based while indices are 0-based, so oneTimeRewards[i] holds tier i +
				// 1 and needs at least as many entries as tierItemList.
				int tier = i + 1;
				var item = tierItemList[i];
				var state = GetTierItemState(tier, currentTier, areAllTiersBeaten);
				bool isCurrentTier = tier == currentTier;
				// The daily challenge objective marks only the current tier, and no tier at all
				// once all are beaten, when the mastered section shows it instead.
				bool isInDailyChallengeObjective = isInDailyChallenge && isCurrentTier && areAllTiersBeaten == false;

				item.Configure(tier, state, oneTimeRewards[i].coins, buildersPresence.ContainsKey(tier), isInDailyChallengeObjective, dailyChallendObjectiveId, competitionResourceVo);
			}

			masteredCanvasGroup.gameObject.SetActive(areAllTiersBeaten);
			if (areAllTiersBeaten)
			{
				// Dims the tier row so the mastered section stands out.
				tierItemsCanvasGroup.alpha = 0.3f;
			}

			// Hidden by default, so a null competitionResourceVo leaves it off regardless of
			// areAllTiersBeaten.
			masteredCompetitionResourceMulitplierObject.SetActive(false);
			if (competitionResourceVo != null)
			{
				masteredCompetitionResourceMulitplierObject.SetActive(areAllTiersBeaten);
				if (areAllTiersBeaten)
				{
					masteredCompetitionPowerupImage.sprite = powerUpDescriptionConfig.GetDescriptionForType(competitionResourceVo.powerUpType).icon;
					// Shows the first multiplier, e.g. tierMultipliers {3, 2, 1} gives "= 3".
					masteredCompetitionResourceMultiplierLabel.text = "= " + competitionResourceVo.tierMultipliers[0];
					masteredCompetitionResourceImage.sprite = competitionResourceVo.competitionResourceIcon;;
				}
			}

			_hasMasteryDailyChallengeItem = areAllTiersBeaten && isInDailyChallenge;

			masteryDailyChallengeObject.SetActive(_hasMasteryDailyChallengeItem);
			if (_hasMasteryDailyChallengeItem)
			{
				// dailyChallendObjectiveId indexes the config entries directly, so it must be a
				// valid index there.
				dailyChallengeIcon.sprite = dailyChallengeItemDescriptionsConfig.entries[dailyChallendObjectiveId].startGameplayIcon;
			}
		}

		public void HighlightBuilders()
		{
			for (int i = 0; i < tierItemList.Count; i++)
			{
				var item = tierItemList[i];
				item.HighlightBuilder();
			}
		}

		public void HighlightDailyChallenge()
		{
			for (int i = 0; i < tierItemList.Count; i++)
			{
				var item = tierItemList[i];
				item.HighlightDailyChallenge();
			}

			if (_hasMasteryDailyChallengeItem)
			{
				dailyChallengeIconHighlight.PlayHighlightAnimation();
			}
		}

		public void HighlightCompetitionResourceMulitplier()
		{
			for (int i = 0; i < tierItemList.Count; i++)
			{
				var item = tierItemList[i];
				item.HighlightCompetitionResourceMulitplier();
			}

			// The mastered highlight plays only while the multiplier object is actually shown.
			if (masteredCompetitionResourceMultiplierHighlight.gameObject.activeInHierarchy)
			{
				masteredCompetitionResourceMultiplierHighlight.PlayHighlightAnimation();
			}
		}

		public Tween CreateAnimation()
		{
			var animation = TweenFactory.UISequence();

			for (int i = 0; i < tierItemList.Count; i++)
			{
				var item = tierItemList[i];
				// Staggers the tier items by 0.05 s each.
				animation.Insert(i * 0.05f, item.CreateAnimation());
			}

			if (_areAllTiersBeaten)
			{
				animation
					.Insert(0.15f, tierItemsCanvasGroup.DOFade(1, 0.15f).From())
					.Insert(0.15f, masteredCanvasGroup.transform.DOScale(2, 0.15f).From().SetEase(Ease.OutBack))
					.Insert(0.15f, masteredCanvasGroup.DOFade(0, 0.15f).From());

				if (_hasMasteryDailyChallengeItem)
				{
					animation.Insert(0.2f, masteryDailyChallengeObject.transform.DOScale(0, 0.1f).From().SetEase(Ease.OutBack));
				}
			}

			return animation;
		}

		/// <summary>
		/// Example with currentTier 2 and not all beaten: tier 1 is Completed, tier 2 is Current
		/// and tier 3 is Locked. When all are beaten, every tier is Completed.
		/// </summary>
		static LevelRewardsPanelTierItem.State GetTierItemState(int tier, int currentTier, bool areAllTiersBeaten)
		{
			LevelRewardsPanelTierItem.State state;
			if (areAllTiersBeaten || tier < currentTier)
				state = LevelRewardsPanelTierItem.State.Completed;
			else if (tier == currentTier)
				state = LevelRewardsPanelTierItem.State.Current;
			else
				state = LevelRewardsPanelTierItem.State.Locked;
			return state;
		}
	}
}
