/*
 * Grants each reward in a gift link payload to the player and sends a tracking event for it. Each
 * reward's type string is parsed into GiftLinkReward.Type and mapped to a reward item type. That
 * type is passed with the amount to the claim command under the source "gift" and the link id.
 * Rewards whose type fails to parse are logged, and they are neither claimed nor tracked.
 */
using System;
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class ApplyGiftLinkPayloadCommand : BaseCommand
    {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ITrackingService _trackingService;
        
        public void Execute(GiftLinkPayload payload)
        {
            foreach (GiftLinkReward reward in payload.rewardsList)
                ApplyGiftLinkReward(payload.id, reward);
        }

        private void ApplyGiftLinkReward(string giftLinkId, GiftLinkReward reward)
        {
            if (EnumUtils.TryParseEnum(reward.type, out GiftLinkReward.Type giftlinktype))
            {
                RewardItemConfig config = new RewardItemConfig
                {
                    amount = reward.amount,
                    type   = RewardItemTypeHelper.FromGiftLinkType(giftlinktype).ToString()
                };
                ClaimRewardItemTrackingData trackingData = new ClaimRewardItemTrackingData();
                // The last argument is the player's unlocked cities, read from world progress at
                // the moment of the claim.
                this._commandFactory.Get<ClaimRewardItemCommand>().Execute(config, "gift", giftLinkId , false, ref trackingData, this._userDataModel.GetProgress().GetWorldProgress().GetCitiesUnlocked());
                
                // Tracking runs only after the claim call returns, so a claim that throws sends no
                // event.
                Track(giftlinktype, reward.amount, giftLinkId);
            }
            else
            {
                SBDebug.LogError("GIFTLINKS: Failed to parse " + reward.type + " to reward type enum");
            }
        }

        private void Track(GiftLinkReward.Type type, int quantity, string giftLinkId)
        {
            Dictionary<string, object> trackingParams = new Dictionary<string, object>(StringComparer.Ordinal)
            {
                { "st1", TrackingConstants.ItemTypes.ForGiftlinks(type) },
                { "st2", giftLinkId },
                { "param", quantity }
            };
            this._trackingService.TrackEvent("gift", trackingParams);
        }
    }
}
