/*
 * Performs one in-game wheel spin. It draws the reward from the wheel config, using the
 * predetermined index, and applies a transaction that blocks the next spin for the configured
 * number of seconds. It then tracks the reward's index, type, amount and lives count, and returns
 * the drawn result to the caller.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay {

    public class IngameWheelSpinCommand : BaseCommand {

        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected ConfigService _configService;

        [Inject]
        protected ITrackingService _trackingService;

        private IngameWheelConfig _ingameWheelConfig;
        /// <summary>
        /// One dictionary is reused across calls, and the same four keys are overwritten each time.
        /// </summary>
        private readonly Dictionary<string, object> _trackingData = new Dictionary<string, object>();

        public WheelSpinResult Execute(List<WheelSegmentData> _wheelRewardList, int predeterminedSpinIndex) {
            _ingameWheelConfig = _configService.GetConfig<IngameWheelConfig>();

            var reward = WheelConfigHelper.DrawReward(_ingameWheelConfig, predeterminedSpinIndex);

            var transaction = new IngameWheelSpinTransaction(_ingameWheelConfig.blockNextSpinDurationInSeconds);
            _userDataModel.ModifyInventory(transaction);

            // reward.index must be a valid index into the caller's segment list, so that list has
            // to match the config used by DrawReward.
            RewardItemConfig rewardConfig = _wheelRewardList[reward.index].reward;

            _trackingData["rwd_i"] = reward.index;
            _trackingData["rwd_t"] = rewardConfig.type;
            _trackingData["rwd_a"] = rewardConfig.amount;
            // For example, a lives reward of 3 tracks nlive as 3, and every other reward type
            // tracks 0.
            _trackingData["nlive"] = rewardConfig.GetRewardType() == RewardItemType.Lives ? rewardConfig.amount : 0;

            TrackWheel(_trackingData);

            return reward;
        }

        private void TrackWheel(Dictionary<string, object> data) {
            _trackingService.TrackIngameWheelSpin(data);
        }
    }
}
