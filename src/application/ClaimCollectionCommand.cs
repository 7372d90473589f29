/*
 * Claims the rewards of one collection within a set when its progress says it can be claimed. It
 * resolves which configured rewards are available, records the collection as claimed, grants the
 * rewards under the "collection" source and sends a finish tracking event. A missing or
 * unclaimable collection only logs a warning and returns an empty list, so callers can treat an
 * empty result as nothing granted.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class ClaimCollectionCommand : BaseCommand
    {
        // DI -----------------------
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ConfigService _configService;

        public ClaimCollectionCommand() { }

        public List<RewardItemConfig> Execute(string setId, int collectionSetIndex)
        {
            List<RewardItemConfig> rewards = new List<RewardItemConfig>();
            CollectionsConfig config = _configService.GetConfig<CollectionsConfig>();
            ICollectionsProgressReadonly collectionsReadonly = _userDataModel.GetProgress().GetCollectionsProgress();
            ISingleCollectionProgressReadonly collectionProgress = collectionsReadonly.GetSingleCollectionProgress(setId, collectionSetIndex);

            // A null progress entry is checked first, so unknown set ids or indexes fall through
            // to the warning instead of throwing.
            if (collectionProgress != null && collectionProgress.CanClaim())
            {
                CalculateAvailableRewardItemCommand availableItemCommand = _commandFactory.Get<CalculateAvailableRewardItemCommand>();
                List<RewardItemConfig> rewardItemConfigs = config.GetRewardsForCollection(setId, collectionSetIndex);
                rewards = availableItemCommand.Execute(rewardItemConfigs);
                // The claimed flag is written before granting, so a later CanClaim on this
                // collection sees it as already claimed.
                _userDataModel.ModifyProgress(new SetCollectionClaimedTransaction(setId, collectionSetIndex));

                ClaimRewardItemTrackingData trackingData = new ClaimRewardItemTrackingData();
                _commandFactory.Get<ClaimRewardItemCommand>().Execute(rewards, "collection", string.Empty, false, ref trackingData);
                _commandFactory.Get<TrackCollectionActionCommand>().Execute(TrackCollectionActionCommand.Action.CollectionFinished, setId);
            }
            else 
            {
                SBDebug.LogWarning($"Tried to claim not claimable collection {setId}.{collectionSetIndex}");
            }

            return rewards;
        }
    }
}
