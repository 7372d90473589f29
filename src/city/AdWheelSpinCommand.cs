/*
 * Resolves one ad wheel spin: it draws the winning segment from config, records the spin,
 * dispatches the quest signal and claims the segment reward, then checks the jackpot bar and
 * claims a jackpot when the bar is full. Every step writes into one shared tracking dictionary,
 * which is sent to the tracking service at the end. The draw result, extended with the jackpot
 * level and jackpot rewards, is returned to the caller.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class AdWheelSpinCommand : BaseCommand
    {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ConfigService _configService;
        [Inject] protected ITrackingService _trackingService;
        [Inject] protected QuestSignals _questSignals;
        private IAdWheelInventoryReadonly _adWheelInventory;
        private AdWheelConfig _adWheelConfig;

        private readonly Dictionary<string, object> _trackingData = new Dictionary<string, object>();

        public WheelSpinResult Execute(List<WheelSegmentData> _wheelRewardList, int predeterminedSpinIndex, bool isDoubleRewardActive)
        {
            _adWheelInventory = _userDataModel.GetInventory().GetAdWheelInventory();
            _adWheelConfig = _configService.GetConfig<AdWheelConfig>();

            var rewardData = new ClaimRewardItemTrackingData();

            // predeterminedSpinIndex is passed straight to the draw, and the drawn index is then
            // used to look up _wheelRewardList, so it must be in range for that list.
            var result = WheelConfigHelper.DrawReward(_adWheelConfig, predeterminedSpinIndex);
            var transaction = new AdWheelSpinTransaction();
            _userDataModel.ModifyInventory(transaction);
            _questSignals.spinWheelSignal.Dispatch();

            var reward = _wheelRewardList[result.index].reward;
            _commandFactory.Get<ClaimRewardItemCommand>().Execute(reward, "ad_wheel", "", isDoubleRewardActive, ref rewardData);

            int amount = reward.amount;

            // Doubling here only changes the tracked amount; the claim above receives the flag
            // itself.
            if (isDoubleRewardActive)
            {
                amount *= 2;
            }

            _trackingData["rwd_i"] = result.index;
            _trackingData["rwd_t"] = reward.type;
            _trackingData["rwd_a"] = amount;

            // This is read before CheckForJackpot, which may apply a win transaction.
            result.jackpotLevel = _adWheelInventory.GetJackpotBarCounter();
            result.jackpotRewards = CheckForJackpot(ref rewardData);

            // Reported as a percentage of a five-step bar: a counter of 3 gives 60.
            _trackingData["jckp_p"] = Mathf.RoundToInt((100f * _adWheelInventory.GetJackpotBarCounter()) / 5f);

            rewardData.ApplyToTrackingData(_trackingData);

            TrackAdWheel(_trackingData);

            return result;
        }

        private List<RewardItemConfig> CheckForJackpot(ref ClaimRewardItemTrackingData adWheelDeltas)
        {
            // A full bar is five or more. Jackpots rotate through the configured list, so seven
            // jackpots won with three configs picks index 1.
            if (_adWheelInventory.GetJackpotBarCounter() >= 5)
            {
                var jackpotIndex = _adWheelInventory.GetJackpotsWonCounter() % _adWheelConfig.jackpotConfig.ToList().Count;
                _userDataModel.ModifyInventory(new AdWheelWinJackpotTransaction());
                var rewardItems = _commandFactory.Get<AdWheelCalculateJackpotRewardListCommand>().Execute(jackpotIndex);
                _commandFactory.Get<ClaimRewardItemCommand>().Execute(rewardItems, "ad_wheel", "", false, ref adWheelDeltas);

                _trackingData["jckp_i"] = jackpotIndex;
                _trackingData["jckp_n"] = _adWheelConfig.jackpotConfig.order[jackpotIndex];

                return rewardItems;
            }

            return null;
        }

        private void TrackAdWheel(Dictionary<string, object> data)
        {
            _trackingService.TrackAdWheelSpin(data);
        }
    }
}
