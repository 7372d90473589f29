/*
 * Unlocks a hat by id. Hats that CharacterCustomizationLocalizationHelper reports as unsupported
 * are rejected with a message. Otherwise a Hat reward item carrying the id is claimed through
 * ClaimRewardItemCommand.
 */
using System;

namespace fenlevio.application
{
    public class ConsumeUnlockHatSbsCommand : BaseConsumeSbsCommand<ConsumeUnlockHatSbsCommand.Data>
    {
        [Serializable]
        public class Data
        {
            public string hatId;
        }

        [Inject]
        protected UserDataModel _userDataModel;

        protected override SbsCommandType Type
        {
            get { return SbsCommandType.UnlockHat; }
        }

        protected override bool ExecuteInternal()
        {
            if (!CharacterCustomizationLocalizationHelper.IsHatSupported(_argument.hatId))
            {
                _result = "Hat not supported by this version of the game";
                return false;
            }

            // This is built with an object initializer that sets type as the enum's name string
            // and itemId, rather than with the type-and-amount constructor that the other reward
            // commands use.
            var rewardItemConfig = new RewardItemConfig
            {
                type = RewardItemType.Hat.ToString(),
                itemId = _argument.hatId
            };

            var claimRewardItemTrackingData = new ClaimRewardItemTrackingData();

            _commandFactory.Get<ClaimRewardItemCommand>().Execute(rewardItemConfig, "command", string.Empty, false, ref claimRewardItemTrackingData);

            return true;
        }
    }
}
