/*
 * Grants a competition event's qualification rewards and then shows them to the player. Run turns
 * the configured rewards into concrete items, claims them, records the claim in user progress,
 * waits for the rewards dialog to close, and finally updates missions. The claim and the progress
 * update happen before the dialog opens, so they are already applied while the player is looking
 * at it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class ClaimTimedEventCompetitionQualificationRewardCommand : BaseAsyncCommand
    {
        [Inject] protected UserDataModel _userDataModel;

        public ClaimTimedEventCompetitionQualificationRewardCommand()
        {
        }

        public Coroutine ExecuteAsync(CompetitionTimedEvent timedEvent)
        {
            return StartCoroutine(Run(timedEvent));
        }

        private IEnumerator Run(CompetitionTimedEvent timedEvent)
        {
            RewardsPanel.Config dialogConfig = new RewardsPanel.Config
            {
                hasOpenBoxPhase = false,
                titleText = L.Format(LocaKeys.EVENT_competition_qualifying_reward_title),
                descriptionText = L.Format(LocaKeys.EVENT_competition_qualifying_reward_description)
            };

            TimedEventRewards rewardsConfig = timedEvent.GetQualificationRewards();

            // The same computed list is passed to the claim and to the dialog, so the dialog shows
            // exactly the items that were claimed.
            List<RewardItemConfig> rewards = _commandFactory.Get<CalculateAvailableRewardItemCommand>().Execute(rewardsConfig.rewards);
            _commandFactory.Get<ClaimTimedEventRewardsCommand>().Execute(timedEvent, rewardsConfig.id, rewards);
            _userDataModel.ModifyProgress(new MarkTimedEventCompetitionQualificationRewardClaimedTransaction(timedEvent));

            yield return _commandFactory.Get<ShowModalDialogCommand<RewardsDialogRoot>>().ExecuteAsync((root) =>
            {
                root.Configure(rewards, L.Format(LocaKeys.EVENT_competition_qualifying_reward_header), dialogConfig);
            });

            // Missions are updated only after the dialog coroutine has finished.
            _commandFactory.Get<UpdateMissionsCommand>().Execute();
        }
    }
}
