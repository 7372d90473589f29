/*
 * Adds a batch of unclaimed collectables of one rarity. The rarity string from the argument is
 * parsed to CollectionsRarity and the amount is range-checked. A single
 * AddUnclaimedCollectableTransaction then carries the whole amount.
 */
using System;

namespace fenlevio.application
{
    public class ConsumeAddUnclaimedCollectablesSbsCommand : BaseConsumeSbsCommand<ConsumeAddUnclaimedCollectablesSbsCommand.Data>
    {
        [Serializable]
        public class Data
        {
            public string rarity;
            public int amount;
        }

        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected ConfigService _configService;

        [Inject]
        protected IDateTimeService _dateTimeService;

        protected override SbsCommandType Type
        {
            get { return SbsCommandType.AddUnclaimedCollectable; }
        }

        protected override bool ExecuteInternal()
        {
            // Parsing happens before the range check, so it runs even when the amount is then
            // rejected.
            var rarity = EnumUtils.GetEnum<CollectionsRarity>(_argument.rarity);
            const int MINIMUM_AMOUNT = 0;
            const int MAXIMUM_AMOUNT = 100000;

            // Accepts 1 through 100000 inclusive; for example, 0 or 100001 fails and leaves
            // progress untouched.
            if (_argument.amount <= MINIMUM_AMOUNT || _argument.amount > MAXIMUM_AMOUNT)
            {
                _result = "Add unclaimed collectable amount out ofrange";
                return false;
            }

            _userDataModel.ModifyProgress(new AddUnclaimedCollectableTransaction(rarity, _argument.amount, _dateTimeService));

            return true;
        }
    }
}
