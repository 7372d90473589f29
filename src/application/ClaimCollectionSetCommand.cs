/*
 * Claims a whole collection set's rewards and presents them. Execute checks that the set's
 * progress exists and can be claimed. It then resolves the set config's rewards into available
 * items and records the claim with a time from the date-time service. It grants the rewards under
 * "collection_set" and tracks the finish. Otherwise it logs a warning and returns an empty list.
 * ExecuteAsync starts Run as a coroutine, and Run calls Execute, loads icon data for any hat
 * rewards and then shows the rewards dialog. Run has no empty check, so the dialog opens with
 * whatever Execute returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class ClaimCollectionSetCommand : BaseAsyncCommand
    {
        // DI -----------------------
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ConfigService _configService;
        [Inject] protected IDateTimeService _dateTimeService;
        [Inject] protected ContentService _contentService;

        public ClaimCollectionSetCommand() { }

        public List<RewardItemConfig> Execute(string setId)
        {
            List<RewardItemConfig> rewards = new List<RewardItemConfig>();
            ICollectionsProgressReadonly collectionsReadonly = _userDataModel.GetProgress().GetCollectionsProgress();
            ICollectionSetProgressReadonly collectionSetReadonly = collectionsReadonly.GetProgressForCollectionSetId(setId);

            if (collectionSetReadonly != null && collectionSetReadonly.CanClaim())
            {
                CalculateAvailableRewardItemCommand availableItemCommand = _commandFactory.Get<CalculateAvailableRewardItemCommand>();
                // Rewards come from the set's own config reached through its progress, not from a
                // lookup in the collections config by id.
                List<RewardItemConfig> rewardItemConfigs = collectionSetReadonly.GetConfig().rewards;
                rewards = availableItemCommand.Execute(rewardItemConfigs);
                _userDataModel.ModifyProgress(new SetCollectionSetClaimedTransaction(setId, _dateTimeService));
                ClaimRewardItemTrackingData trackingData = new ClaimRewardItemTrackingData();
                _commandFactory.Get<ClaimRewardItemCommand>().Execute(rewards, "collection_set", string.Empty, false, ref trackingData);
                _commandFactory.Get<TrackCollectionActionCommand>().Execute(TrackCollectionActionCommand.Action.CollectionSetFinished, setId);
            }
            else
            {
                SBDebug.LogWarning("Tried to claim not claimable collection set " + setId);
            }

            return rewards;
        }

        public Coroutine ExecuteAsync(string setId)
        {
            return StartCoroutine(Run(setId));
        }

        private IEnumerator Run(string setId)
        {
            List<RewardItemConfig> rewards = Execute(setId);
            // If at least one reward is a hat, the hat-specific description text is used.
            bool hasHat = rewards.FindIndex(r => r.IsHat) >= 0;
            RewardsPanel.Config dialogConfig = new RewardsPanel.Config
            {
                hasOpenBoxPhase = false,
                titleText = L.Format(LocaKeys.COLLECTIONS_set_rewards_title),
                descriptionText = L.Format(hasHat ? LocaKeys.COLLECTIONS_set_rewards_hats_description : LocaKeys.COLLECTIONS_set_rewards_description)
            };
            // Maps hat item ids to their loaded icon description configs using ordinal string
            // keys. If two rewards share an item id, the later load overwrites the earlier entry.
            Dictionary<string, HatIconDescriptionConfig> _hatIconDescriptionConfigs = new Dictionary<string, HatIconDescriptionConfig>(StringComparer.Ordinal);
            foreach (RewardItemConfig rewardConfig in rewards)
            {
                if (rewardConfig.IsHat)
                {
                    // Hat icons load one after another, and each load is awaited before the next
                    // starts. The dialog therefore opens only after every hat icon config has been
                    // fetched.
                    IAssetLoadOperation<HatIconDescriptionConfig> loadHatIconDescriptionConfigOperation = _contentService.GetCharacterCustomizationContentLoader().LoadHatIconSprite(rewardConfig.itemId);
                    yield return loadHatIconDescriptionConfigOperation.Await();
                    HatIconDescriptionConfig hatConfig = loadHatIconDescriptionConfigOperation.GetResult();
                    _hatIconDescriptionConfigs[rewardConfig.itemId] = hatConfig;
                }
            }

            yield return _commandFactory
                .Get<ShowModalDialogCommand<RewardsDialogRoot>>()
                .ExecuteAsync((RewardsDialogRoot root) =>
                {
                    // Passes the hat icon map along with the rewards, so the dialog can show hat
                    // icons without loading them itself.
                    root.Configure(rewards, L.Format(LocaKeys.COLLECTIONS_set_rewards_header), dialogConfig, _hatIconDescriptionConfigs);
                });
        }
    }
}
