/*
 * Performs one spin of the end-of-round ad wheel. It draws a segment from the wheel config and
 * works out which gameplay results that segment applies to.
 * ClaimGameplayResultAdWheelRewardItemCommand then grants them, and a spin tracking event is sent.
 * The segment list passed in is indexed by the drawn index, so it has to line up with the config's
 * segments.
 */
using System;
using System.Collections.Generic;


using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class GameplayResultAdWheelSpinCommand : BaseCommand
	{
		[Inject]
		protected ConfigService _configService;

		[Inject]
		protected ITrackingService _trackingService;

		[Inject]
		protected QuestSignals _questSignals;

		GameplayResultAdWheelConfig _wheelConfig;

		/// <summary>
		/// This dictionary is reused across spins; the keys set in Execute overwrite their previous
		/// values on each call.
		/// </summary>
		readonly Dictionary<string, object> _trackingData = new Dictionary<string, object>(StringComparer.Ordinal);

		public GameplayResultAdWheelSpinResult Execute(List<WheelSegmentData> _wheelRewardList, int predeterminedSpinIndex, GameplayResultsParameters gameplayResultsParameters)
		{
			_wheelConfig = _configService.GetConfig<GameplayResultAdWheelConfig>();
			// The quest spin signal fires on every call, before the draw.
			_questSignals.spinWheelSignal.Dispatch();
			ClaimRewardItemTrackingData trackingData = new ClaimRewardItemTrackingData();

			WheelSpinResult spinResult = WheelConfigHelper.DrawReward(_wheelConfig, predeterminedSpinIndex);
			var rewardType = _wheelRewardList[spinResult.index].reward.GetRewardType();
			// Each flag is set only when the round produced a positive amount of that kind and the
			// drawn type targets that kind or is DoubleEverything. Example: a DoubleResources draw
			// with 5 common, 0 rare and 2 epic sets only commonResource and epicResource.
			var rewardObject = new GameplayResultAdWheelReward
			{
				coins = gameplayResultsParameters.oneTimeRewards != null  && 
				        gameplayResultsParameters.oneTimeRewards.coins > 0  &&
				        (rewardType == RewardItemType.GameplayResultDoubleCoins || rewardType == RewardItemType.GameplayResultDoubleEverything),
				piggyCoins = 	gameplayResultsParameters.piggyBankRewardAmount > 0 &&
				              	(rewardType == RewardItemType.GameplayResultDoublePiggy || rewardType == RewardItemType.GameplayResultDoubleEverything),
				competitionReward = gameplayResultsParameters.competitionResourceAmount > 0 &&
				                    (rewardType == RewardItemType.GameplayResultDoubleCompetition || rewardType == RewardItemType.GameplayResultDoubleEverything),
				commonResource = gameplayResultsParameters.gatheredResources.GetAmountOfType(Resource.Type.Common) > 0 &&
				                 (rewardType == RewardItemType.CommonResource || rewardType == RewardItemType.GameplayResultDoubleResources 
				                                                              || rewardType == RewardItemType.GameplayResultDoubleEverything),
				rareResource = gameplayResultsParameters.gatheredResources.GetAmountOfType(Resource.Type.Rare) > 0 &&
				               (rewardType == RewardItemType.RareResource || rewardType == RewardItemType.GameplayResultDoubleResources 
				                                                          || rewardType == RewardItemType.GameplayResultDoubleEverything),
				epicResource = gameplayResultsParameters.gatheredResources.GetAmountOfType(Resource.Type.Epic) > 0 &&
				               (rewardType == RewardItemType.EpicResource || rewardType == RewardItemType.GameplayResultDoubleResources 
				                                                          || rewardType == RewardItemType.GameplayResultDoubleEverything)
			};

			RewardItemConfig reward = _wheelRewardList[spinResult.index].reward;
			// The claim changes gameplayResultsParameters by doubling the amounts it grants. The
			// returned flags therefore describe what was granted, not the new totals.
			_commandFactory.Get<ClaimGameplayResultAdWheelRewardItemCommand>().Execute(rewardObject, gameplayResultsParameters);

			_trackingData["rwd_i"] = spinResult.index;
			_trackingData["rwd_t"] = reward.type;
			_trackingData["action"] = "spin";
			// A fresh ClaimRewardItemTrackingData is applied to the shared dictionary before it is
			// sent.
			trackingData.ApplyToTrackingData(_trackingData);
			TrackAdWheelSpin(_trackingData);
			
			return GameplayResultAdWheelSpinResult.FromWheelSpinResult(spinResult, rewardObject);
		}

		void TrackAdWheelSpin(Dictionary<string, object> trackingData)
		{
			_trackingService.TrackGameplayResultAdWheelSpin(trackingData);
		}
	}
}
