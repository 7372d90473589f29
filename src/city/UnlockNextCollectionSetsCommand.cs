/*
 * Registers new collection sets for the player up to the configured limit of active sets. Nothing
 * happens unless the collections feature flag is on and the player's progress has reached the
 * unlock level. Sets are tried in setsOrder order. Any set that already has progress is skipped,
 * and each set the queries report as unlockable is registered through a progress transaction until
 * the free capacity is used up. The ids registered in this call are returned.
 */
using System.Collections.Generic;
using Alsanor.Coroutines;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class UnlockNextCollectionSetsCommand : BaseCommand
    {
        [Inject] protected FeatureFlags           _featureFlags;
        [Inject] protected ConfigService          _configService;
        [Inject] protected UserDataModel          _userDataModel;
        [Inject] protected ICollectionsQueries    _collectionsQueries;

        public List<string> Execute()
        {
            var newUnlockedSets = new List<string>();

            if(_featureFlags.collections)
            {
                var collectionConfig = _configService.GetConfig<CollectionsConfig>();
                var unlockLevel = collectionConfig.unlockLevel;
                var levelProgressHighEnough = _commandFactory.Get<IsUserProgressHighEnoughCommand>()
                                                             .Execute(unlockLevel);

                if(levelProgressHighEnough)
                {
                    var userProgress = _userDataModel.GetProgress();
                    var writableCollectionsProgress = userProgress.GetCollectionsProgress();

                    int maxActiveSets = collectionConfig.maximumNumberOfSetsActive;
                    int numActiveSets = writableCollectionsProgress.GetActiveSets().Count;
                    // Only unclaimed sets take capacity. For example, with a maximum of 3 and one
                    // active set, up to two sets can be added, and if the player already has 3 or
                    // more active sets the result is zero or negative and nothing is added.
                    int numSetAdded = maxActiveSets - numActiveSets; //how many sets can we add?

                    if(numSetAdded > 0)
                    {
                        var setsOrder = collectionConfig.GetSetsOrder();
                        for(var i = 0; i < setsOrder.Count; i++)
                        {
                            var setId = setsOrder[i];

                            var collectionSetProgress = writableCollectionsProgress.GetProgressForCollectionSetId(setId);
                            // Any existing progress, even for a set that is already claimed, means
                            // the set was registered before, so it is never registered twice.
                            if(collectionSetProgress == null)
                            {
                                //this set hasn't been activated yet, but we might be able to
                                bool unlockable = _collectionsQueries.IsSetUnlockable(setId);
                                if(unlockable)
                                {
                                    var setConfig = collectionConfig.GetCollectionSet(setId);

                                    // Registers the set through a progress transaction. The loop
                                    // then keeps going through setsOrder until the free capacity
                                    // reaches zero.
                                    _userDataModel.ModifyProgress(new RegisterNewCollectionSetTransaction(setConfig));
                                    newUnlockedSets.Add(setId);

                                    numSetAdded--;

                                    if(numSetAdded <= 0)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return newUnlockedSets;
        }
    }
}
