/*
 * Resolves one coin wheel spin in the same order as the ad wheel: draw a segment, record the spin,
 * signal quests, claim the segment reward, then claim a jackpot if the bar is full. Unlike the ad
 * wheel, it never doubles rewards, computes jackpot rewards itself and tags tracking with where
 * the panel was opened from. All results collect in one tracking dictionary that is sent once at
 * the end.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CoinWheelSpinCommand : BaseCommand
    {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ConfigService _configService;
        [Inject] protected ITrackingService _trackingService;
        [Inject] protected QuestSignals _questSignals;
        private ICoinWheelInventoryReadonly _coinWheelInventory;
        private CoinWheelConfig _coinWheelConfig;

        private readonly Dictionary<string, object> _trackingData = new Dictionary<string, object>();

        public WheelSpinResult Execute(List<WheelSegmentData> _wheelRewardList, int predeterminedSpinIndex,
            CoinWheelPanel.OpenPanelOrigin origin)
        {
            _coinWheelInventory = _userDataModel.GetInventory().GetCoinWheelInventory();
            _coinWheelConfig = _configService.GetConfig<CoinWheelConfig>();

            var rewardData = new ClaimRewardItemTrackingData();

            var result = WheelConfigHelper.DrawReward(_coinWheelConfig, predeterminedSpinIndex);
            var transaction = new CoinWheelSpinTransaction();
            _userDataModel.ModifyInventory(transaction);
            _questSignals.spinWheelSignal.Dispatch();

            var reward = _wheelRewardList[result.index].reward;
            // The double-reward argument is always false for this wheel.
            _commandFactory.Get<ClaimRewardItemCommand>().Execute(reward, "coin_wheel", "", false, ref rewardData);

            // This is captured before CheckForJackpot, which may apply a win transaction.
            result.jackpotLevel = _coinWheelInventory.GetJackpotBarCounter();
            result.jackpotRewards = CheckForJackpot(ref rewardData);

            // The tracked amount is the configured amount and is never doubled.
            var amount = reward.amount;

            _trackingData["rwd_i"] = result.index;
            _trackingData["rwd_t"] = reward.type;
            _trackingData["rwd_a"] = amount;
            // This is a percentage of a five-step bar, so a counter of 4 gives 80.
            _trackingData["jckp_p"] = Mathf.RoundToInt((100f * _coinWheelInventory.GetJackpotBarCounter()) / 5f);
            _trackingData["origin"] = GetTrackingOrigin(origin);

            rewardData.ApplyToTrackingData(_trackingData);

            TrackCoinWheel(_trackingData);

            return result;
        }

        /// <summary>
        /// Maps the panel origin to its tracking string. An unlisted origin logs a warning and
        /// yields an empty string, so the spin is still tracked.
        /// </summary>
        private static string GetTrackingOrigin(CoinWheelPanel.OpenPanelOrigin origin)
        {
            switch (origin)
            {
                case CoinWheelPanel.OpenPanelOrigin.Map:
                    return "map";
                case CoinWheelPanel.OpenPanelOrigin.ButtonSwitch:
                    return "adDiamondButton";
                case CoinWheelPanel.OpenPanelOrigin.AutomaticAdwheelSwitch:
                    return "adWheelSpin";
                default:
                    SBDebug.LogWarning("Unknown origin for coin wheel spin: " + origin);
                    return string.Empty;

            }
        }

        private List<RewardItemConfig> CheckForJackpot(ref ClaimRewardItemTrackingData rewardDeltas)
        {
            // The jackpot index cycles through the configs by jackpots won: with four configs and
            // five jackpots won, index 1 is used.
            if (_coinWheelInventory.GetJackpotBarCounter() >= 5)
            {
                var jackpotIndex = _coinWheelInventory.GetJackpotsWonCounter() % _coinWheelConfig.jackpotConfig.ToList().Count;
                _userDataModel.ModifyInventory(new CoinWheelWinJackpotTransaction());
                var rewardItems = CalculateJackpotRewardList(jackpotIndex);
                _commandFactory.Get<ClaimRewardItemCommand>().Execute(rewardItems, "coin_wheel", "", false, ref rewardDeltas);

                // These keys are written only when a jackpot is won.
                _trackingData["jckp_i"] = jackpotIndex;
                _trackingData["jckp_n"] = _coinWheelConfig.jackpotConfig.order[jackpotIndex];

                return rewardItems;
            }

            return null;
        }

        /// <summary>
        /// Returns an empty list when the index has no config; otherwise it returns the available
        /// rewards resolved from that config's reward list.
        /// </summary>
        private List<RewardItemConfig> CalculateJackpotRewardList(int jackpotIndex)
        {
            var jackpotConfigs = _coinWheelConfig.jackpotConfig.ToList();
            if (jackpotIndex >= jackpotConfigs.Count)
                return new List<RewardItemConfig>();

            return _commandFactory.Get<CalculateAvailableRewardItemCommand>().Execute(jackpotConfigs[jackpotIndex].rewardList);
        }

        private void TrackCoinWheel(Dictionary<string, object> trackingData)
        {
            _trackingService.TrackCoinWheelSpin(trackingData);
        }
    }
}
