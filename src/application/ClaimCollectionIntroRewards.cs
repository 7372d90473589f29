/*
 * Grants the collections feature's one-time intro rewards and shows them in a rewards dialog.
 * Execute is gated on the "has seen first info auto-open" flag and sets that flag itself, so a
 * second call returns an empty list and grants nothing. The rewards are the configured initial
 * rewards, filtered through the available-reward calculation, granted under "collection_intro" and
 * tracked. Run wraps Execute for the async command path and opens the dialog only when something
 * was granted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class ClaimCollectionIntroRewards : AsyncCommand
    {
        // DI -----------------------
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ConfigService _configService;
        [Inject] protected IDateTimeService _dateTimeService;

        public ClaimCollectionIntroRewards() { }

        public List<RewardItemConfig> Execute()
        {
            List<RewardItemConfig> rewards = new List<RewardItemConfig>();
            ICollectionsProgressReadonly progress = _userDataModel.GetProgress().GetCollectionsProgress();

            CollectionsConfig collectionsConfig = _configService.GetConfig<CollectionsConfig>();
            // The same progress flag both marks the intro as seen and gates this reward, so the
            // reward can be paid at most once per flag reset.
            bool isIntroRewardAvailable = !progress.HasSeenFirstInfoAutoOpen();
            if (isIntroRewardAvailable)
            {
                CalculateAvailableRewardItemCommand availableItemCommand = _commandFactory.Get<CalculateAvailableRewardItemCommand>();
                List<RewardItemConfig> rewardItemConfigs = collectionsConfig.initialRewards;
                rewards = availableItemCommand.Execute(rewardItemConfigs);
                // The flag is set before the grant, alongside the reward claim and tracking that
                // follow.
                _userDataModel.ModifyProgress(new SetHasSeenFirstCollectionInfoAutoOpenTransaction());

                ClaimRewardItemTrackingData trackingData = new ClaimRewardItemTrackingData();
                _commandFactory.Get<ClaimRewardItemCommand>().Execute(rewards, "collection_intro", string.Empty, false, ref trackingData);
                _commandFactory.Get<TrackCollectionActionCommand>().Execute(TrackCollectionActionCommand.Action.InitialRewards);
            }

            return rewards;
        }

        protected override IEnumerator Run()
        {
            List<RewardItemConfig> rewards = Execute();
            // Opens the dialog only if there are rewards, so repeat runs after the flag is set
            // finish without any UI.
            if (rewards.Count > 0)
            {
                RewardsPanel.Config dialogConfig = new RewardsPanel.Config
                {
                    hasOpenBoxPhase = false,
                    titleText = L.Format(LocaKeys.COLLECTIONS_intro_rewards_title),
                    descriptionText = L.Format(LocaKeys.COLLECTIONS_intro_rewards_description)
                };

                // Waits until the modal dialog flow finishes. The callback fills the dialog root
                // with the granted rewards, a header and the panel config built above.
                yield return _commandFactory
                    .Get<ShowModalDialogCommand<RewardsDialogRoot>>()
                    .ExecuteAsync((RewardsDialogRoot root) =>
                    {
                        root.Configure(rewards, L.Format(LocaKeys.COLLECTIONS_intro_rewards_header), dialogConfig);
                    });
            }
        }
    }
}
