/*
 * Resolves which reward a gameplay-result wheel entry should actually offer, given what the
 * finished round produced. A doubling reward whose amount is zero or missing is swapped for its
 * alternative. The alternative is checked the same way, so the chain is followed until an entry
 * fits or the chain ends. Any other reward type is passed to CalculateAvailableRewardItemCommand.
 */
using System;


using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class CalculateAvailabeGameplayRewardItemCommand : BaseCommand
	{
		public RewardItemConfig Execute(RewardItemConfig reward, GameplayResultsParameters gameplayResultsParameters)
		{
			return GetAvailableReward(reward, gameplayResultsParameters);
		}
		
		/// <summary>
		/// An entry without an alternative is returned as it is, whatever the round produced.
		/// Example: a DoubleCoins entry from a round with no coins earned, whose alternative is
		/// DoublePiggy, yields the DoublePiggy entry when piggyBankRewardAmount is 50.
		/// </summary>
		RewardItemConfig GetAvailableReward(RewardItemConfig reward, GameplayResultsParameters gameplayResultsParameters)
		{
			RewardItemConfig resultReward = reward;
			if (reward.alternative != null)
			{
				switch (reward.GetRewardType())
				{
					case RewardItemType.GameplayResultDoubleCoins:
						// A null oneTimeRewards counts as no coins, so the alternative is taken.
						if (gameplayResultsParameters.oneTimeRewards == null || gameplayResultsParameters.oneTimeRewards.coins <= 0)
						{
							resultReward = GetAvailableReward(reward.alternative, gameplayResultsParameters);
						}
						break;
					case RewardItemType.GameplayResultDoublePiggy:
						if (gameplayResultsParameters.piggyBankRewardAmount <= 0)
						{
							resultReward = GetAvailableReward(reward.alternative, gameplayResultsParameters);
						}
						break;
					case RewardItemType.GameplayResultDoubleCompetition:
						if (gameplayResultsParameters.competitionResourceAmount <= 0)
						{
							resultReward = GetAvailableReward(reward.alternative, gameplayResultsParameters);
						}
						break;
					case RewardItemType.GameplayResultDoubleCommon:
						if (gameplayResultsParameters.gatheredResources.GetAmountOfType(Resource.Type.Common) <= 0)
						{
							resultReward = GetAvailableReward(reward.alternative, gameplayResultsParameters);
						}
						break;
					case RewardItemType.GameplayResultDoubleRare:
						if (gameplayResultsParameters.gatheredResources.GetAmountOfType(Resource.Type.Rare) <= 0)
						{
							resultReward = GetAvailableReward(reward.alternative, gameplayResultsParameters);
						}
						break;
					case RewardItemType.GameplayResultDoubleEpic:
						if (gameplayResultsParameters.gatheredResources.GetAmountOfType(Resource.Type.Epic) <= 0)
						{
							resultReward = GetAvailableReward(reward.alternative, gameplayResultsParameters);
						}
						break;
					// This case falls back only when no resource type at all was gathered, unlike
					// the per-type cases above.
					case RewardItemType.GameplayResultDoubleResources:
						if (!gameplayResultsParameters.gatheredResources.HasAnyResources())
						{
							resultReward = GetAvailableReward(reward.alternative, gameplayResultsParameters);
						}
						break;
					// An entry that doubles everything is never replaced: the original entry is
					// kept and only a warning is logged.
					case RewardItemType.GameplayResultDoubleEverything:
						SBDebug.LogWarning("Attempt to calculate alternative reward for doubling everything. This is not allowed.");
						break;
					default:
						resultReward = _commandFactory.Get<CalculateAvailableRewardItemCommand>().Execute(reward);
						break;
				}
			}

			return resultReward;
		}
	}
}
