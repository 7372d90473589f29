/*
 * Gives one city a large resource pack. After rejecting city numbers below 1, it applies three
 * GatherCityResourceTransactions to that city: one each for Common, Rare and Epic resources, each
 * of RESOURCE_AMOUNT.
 */
using System;

namespace fenlevio.application
{
    public class ConsumeAddTestingResourcePackSbsCommand : BaseConsumeSbsCommand<ConsumeAddTestingResourcePackSbsCommand.Data>
    {
        [Serializable]
        public class Data
        {
            public int city;
        }

        [Inject]
        protected UserDataModel _userDataModel;

        /// <summary>
        /// This is the amount for each resource type, so one pack adds 300000 in total across the
        /// three types.
        /// </summary>
        private const int RESOURCE_AMOUNT = 100000;

        protected override SbsCommandType Type
        {
            get { return SbsCommandType.AddResourcePackForTesting; }
        }

        protected override bool ExecuteInternal()
        {
            // City numbers start at 1. For example, 0 or -3 fails with a message and no
            // transaction runs.
            if (_argument.city < 1)
            {
                _result = "City number lower than 1: " + _argument.city;
                return false;
            }
            
            var commonResourceReward = new Resource(Resource.Type.Common, RESOURCE_AMOUNT);
            var rareResourceReward = new Resource(Resource.Type.Rare, RESOURCE_AMOUNT);
            var epicResourceReward = new Resource(Resource.Type.Epic, RESOURCE_AMOUNT);

            _userDataModel.ModifyProgress(new GatherCityResourceTransaction(_argument.city, commonResourceReward));
            _userDataModel.ModifyProgress(new GatherCityResourceTransaction(_argument.city, rareResourceReward));
            _userDataModel.ModifyProgress(new GatherCityResourceTransaction(_argument.city, epicResourceReward));

            return true;
        }
    }
}
