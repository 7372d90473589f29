/*
 * Consumes an add-boosts command whose JSON argument holds a boost type name and an amount. The
 * name is parsed into BoostType, converted into a reward item, and granted through
 * ClaimRewardItemCommand, with "command" passed as its second argument.
 */
using System;
using Alsanor.LitJSON;
using Alsanor.Core.Utilities;
using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.application
{
    public class ConsumeAddBoostsCommand : BaseConsumeSbsCommand<ConsumeAddBoostsCommand.Data>
    {
        [Inject]
        protected UserDataModel _userDataModel;

        protected override SbsCommandType Type
        {
            get { return SbsCommandType.AddBoosts; }
        }

        protected override bool ExecuteInternal()
        {
            BoostType type;
            // If the type name cannot be parsed, _result is set and the method returns false,
            // which the base class records as a failed completion carrying that message.
            if (EnumUtils.TryParseEnum(_argument.type, out type))
            {
                RewardItemConfig item = new RewardItemConfig(RewardItemTypeHelper.FromBoostType(type),
                    _argument.amount);
                // A new tracking data object is created because the claim call takes it by ref.
                ClaimRewardItemTrackingData claimTrackingRewardItemData = new ClaimRewardItemTrackingData();
                _commandFactory.Get<ClaimRewardItemCommand>()
                    .Execute(item, "command", string.Empty, false, ref claimTrackingRewardItemData, -1);
                return true;
            }
            else
            {
                _result = "Can't parse boost type string";
                return false;
            }
        }

        [Serializable]
        public class Data
        {
            public string type;
            public int amount;
        }
    }
}
