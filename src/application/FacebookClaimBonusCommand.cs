/*
 * Grants the one-time Facebook connection bonus. It marks the bonus as claimed, hands a coin
 * reward sized by the general config to the reward-claiming command, and sends a tracking event
 * carrying the amount.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.application {
    public class FacebookClaimBonusCommand : BaseCommand {
        [Inject]
        protected UserDataModel _userDataModel;
        [Inject]
        protected ConfigService _configService;
        [Inject]
        protected ITrackingService _trackingService;
        public FacebookClaimBonusCommand() {}

        public void Execute() {
            // Unlocking this feature first makes the conditions calculator's claimed check fail
            // from now on.
            _commandFactory.Get<UnlockFeatureCommand>().Execute(UnlockableFeatures.CLAIMED_FACEBOOK_BONUS);
            int gemAmount = _configService.GetConfig<GeneralConfig>().facebookConnectionBonusConfig.rewardAmount;
            RewardItemConfig rewardItemConfig = new RewardItemConfig() { type = RewardItemType.Coins.ToString(), amount = gemAmount};
            ClaimRewardItemTrackingData trackingData = new ClaimRewardItemTrackingData();
            // The reward claim and the separate event sent by TrackClaimReward both use the name
            // "facebook_reward".
            _commandFactory.Get<ClaimRewardItemCommand>().Execute(rewardItemConfig, "facebook_reward", string.Empty, false, ref trackingData);

            TrackClaimReward(gemAmount);
        }

        private void TrackClaimReward(int rewardAmount) {
            _trackingService.TrackEvent("facebook_reward", new Dictionary<string, object> {
                { "param", rewardAmount },
                { "st1", "coins" }
            });
        }
    } // EOC
} // EON
