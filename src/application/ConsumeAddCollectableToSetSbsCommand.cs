/*
 * Places one collectable into a given slot of a collection set. It looks the set up in
 * CollectionsConfig and checks that both indices fall in 0 to 4. It then reads the rarity of the
 * addressed collectable from the config. Finally it applies two progress transactions in order:
 * first adding one unclaimed collectable of that rarity, then moving it into the named slot. Each
 * failed check writes a message to _result and returns false before progress is changed.
 */
using System;

namespace fenlevio.application
{
    public class ConsumeAddCollectableToSetSbsCommand : BaseConsumeSbsCommand<ConsumeAddCollectableToSetSbsCommand.Data>
    {
        [Serializable]
        public class Data
        {
            /// <summary>
            /// Together with the two indices, identifies the target slot: the set id, then the
            /// collection within it, then the collectable within that collection.
            /// </summary>
            public string setId;
            public int collectionIndex;
            public int collectableIndex;
        }

        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected ConfigService _configService;

        [Inject]
        protected IDateTimeService _dateTimeService;

        protected override SbsCommandType Type
        {
            get { return SbsCommandType.AddCollectableToSet; }
        }

        protected override bool ExecuteInternal()
        {
            var collectionsConfig = _configService.GetConfig<CollectionsConfig>();
            var collectionSet = collectionsConfig.GetCollectionSet(_argument.setId);

            if (collectionSet == null)
            {
                _result = "No set named " + _argument.setId;
                return false;
            }

            // The bound is fixed at 5 here rather than read from the set; for example, 4 passes
            // and 5 or -1 fails.
            if (_argument.collectableIndex < 0 || _argument.collectableIndex >= 5)
            {
                _result = "collectableIndex index out of range " + _argument.collectableIndex;
                return false;
            }

            if (_argument.collectionIndex < 0 || _argument.collectionIndex >= 5)
            {
                _result = "collectableIndex index out of range " + _argument.collectionIndex;
                return false;
            }

            // The rarity comes from the config entry at the given position, not from the argument.
            var collectableRarity = collectionSet.collections[_argument.collectionIndex].GetRarity(_argument.collectableIndex);

            // Adds exactly one unclaimed collectable of that rarity before the move transaction
            // below is given the same rarity and the slot path.
            _userDataModel.ModifyProgress(new AddUnclaimedCollectableTransaction(collectableRarity, 1, _dateTimeService));

            var collectableSlotData = new CollectableSlotPath
            {
                setId = _argument.setId,
                collectionIndex = _argument.collectionIndex,
                collectableIndex = _argument.collectableIndex
            };

            _userDataModel.ModifyProgress(new MoveUnclaimedIntoCollectionSetsTransaction(collectableRarity, collectableSlotData));

            return true;
        }
    }
}
