/*
 * Grants the extra rewards picked by an end-of-round ad wheel spin and writes the doubled totals
 * back into the shared GameplayResultsParameters. Each flag on the wheel reward is handled on its
 * own: coins, piggy bank, competition currency and the three resource types. Each one is added to
 * the user's inventory or progress and tracked as income. The matching amount held in the
 * parameters is then doubled, so later readers of that object see the totals after the spin.
 */
using System;


using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class ClaimGameplayResultAdWheelRewardItemCommand : BaseCommand
	{
		[Inject]
		protected UserDataModel _userDataModel;

		[Inject]
		protected ITrackingService _trackingService;

		[Inject]
		protected ApplicationSignals _applicationSignals;

		[Inject]
		protected ConfigService _configService;

		[Inject]
		protected TimedRewardsGameplaySnapshotModel _timedRewardsGameplaySnapshotModel;
		
		[Inject]
		protected FeatureFlags _featureFlags;
		
		[Inject]
		protected QuestSignals _questSignals;

		public void Execute(GameplayResultAdWheelReward wheelReward, GameplayResultsParameters gameplayResultsParameters)
		{
			
			if (wheelReward.coins)
			{
				// Example: with 100 earned coins and a timed DoubleCoins reward active, 200 coins
				// are granted and tracked with a multiplier of 2. oneTimeRewards below is rebuilt
				// from the original 100, so it becomes 200.
				int coins = gameplayResultsParameters.oneTimeRewards == null ? 0 : gameplayResultsParameters.oneTimeRewards.coins;
				bool isDoubleRewardActive = _timedRewardsGameplaySnapshotModel.HasActiveRewardOfType(TimedRewardType.DoubleCoins);
				if (isDoubleRewardActive)
				{
					coins *= 2;
				}
				_userDataModel.ModifyInventory(new CoinsTransaction(coins));
				// The quest signal carries the granted amount, including any timed doubling.
				if (_featureFlags.quests)
				{
					_questSignals.doCoinsSignal.Dispatch(CoinsActionSubQuestType.Earn, coins);
				}
				Track("coins", coins, isDoubleRewardActive);
				if (gameplayResultsParameters.oneTimeRewards != null)
				{
					// A new LevelTierRewards is created with only its coins set, and it replaces
					// the previous object rather than changing it.
					gameplayResultsParameters.oneTimeRewards = new LevelTierRewards()
					{
						coins = gameplayResultsParameters.oneTimeRewards.coins * 2
					};
				}
			}

			if (wheelReward.piggyCoins)
			{
				int coins = gameplayResultsParameters.piggyBankRewardAmount;
				_userDataModel.ModifyProgress(new AddPiggyBankRewardTransaction(coins));
				// Piggy income is tracked with the double flag set to false, so its multiplier is
				// always 1.
				Track("piggy_coins", coins, false);
				gameplayResultsParameters.piggyBankRewardAmount *= 2;
			}

			if (wheelReward.competitionReward)
			{
				int amount = gameplayResultsParameters.competitionResourceAmount;
				// If the round's timed event is not a competition, nothing is granted, tracked or
				// doubled for this flag.
				if(gameplayResultsParameters.startParameters.timedEvent is CompetitionTimedEvent timedEvent)
				{
					_userDataModel.ModifyProgress(new AddTimedEventCompetitionResourceTransaction(timedEvent, amount));
					Track("competition_event_currency", amount, false);
					gameplayResultsParameters.competitionResourceAmount *= 2;
				}
			}

			if (wheelReward.commonResource)
			{
				var commonType = Resource.Type.Common;
				var commonAmount = gameplayResultsParameters.gatheredResources.GetAmountOfType(commonType);
				// ClaimResource gets its own copy of the amount, so the gathered collection below
				// grows by the amount before any timed doubling.
				ClaimResource(commonType, commonAmount);
				// Adds the granted amount to the gathered collection, so only a granted type ends up
				// doubled.
				gameplayResultsParameters.gatheredResources.AddResource(new Resource(commonType, commonAmount));
			}

			if (wheelReward.rareResource)
			{
				var rareResourceType = Resource.Type.Rare;
				var rareAmount = gameplayResultsParameters.gatheredResources.GetAmountOfType(rareResourceType);
				ClaimResource(rareResourceType, rareAmount);
				gameplayResultsParameters.gatheredResources.AddResource(new Resource(rareResourceType, rareAmount));
			}

			if (wheelReward.epicResource)
			{
				var epicResourceType = Resource.Type.Epic;
				var epicAmount = gameplayResultsParameters.gatheredResources.GetAmountOfType(epicResourceType);
				ClaimResource(epicResourceType, epicAmount);
				gameplayResultsParameters.gatheredResources.AddResource(new Resource(epicResourceType, epicAmount));
			}
		}

		void ClaimResource(Resource.Type type, int amount)
		{
			// Resources go to the city currently reached in world progress. When a timed
			// DoubleResources reward is active, the amount granted and tracked is twice the
			// gathered amount.
			var cityIdx = _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity();
			bool isDoubleRewardActive = _timedRewardsGameplaySnapshotModel.HasActiveRewardOfType(TimedRewardType.DoubleResources);
			if (isDoubleRewardActive)
			{
				amount *= 2;
			}
			_userDataModel.ModifyProgress(new AwardGatheredResourcesTransaction(cityIdx, new Resource(type, amount)));
			Track("resource3", amount, isDoubleRewardActive);
		}

		void Track(string currency, int quantity, bool isDoubleRewardActive)
		{
			if (!string.IsNullOrEmpty(currency))
			{
				string roundId = _trackingService.GetCurrentRoundId();
				// Every income event from this command uses the same placement and the current
				// round id.
				string placement = "eor_ad_wheel";
				_trackingService.TrackIncome(currency, quantity, isDoubleRewardActive ? 2 : 1, placement, roundId);
			}
		}
	}
}
