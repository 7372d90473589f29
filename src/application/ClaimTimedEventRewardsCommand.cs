/*
 * Grants a timed event's reward items at most once per key of event id plus reward id, records the
 * claim in user progress and sends tracking. ClaimRewardItemCommand fills a tracking object passed
 * by ref, which then goes to the collect-reward tracking command, so the grant must run first.
 */
using System.Collections.Generic;
using System.Linq;
using fenlevio.city;
using fenlevio.foundation;
using UnityEngine;

namespace fenlevio.application
{
    public class ClaimTimedEventRewardsCommand : BaseCommand
    {
        [Inject] protected UserDataModel _userDataModel;

        /// <summary>
        /// Static, so the set is shared by every instance for the life of the process; nothing here
        /// removes entries.
        /// </summary>
        private static readonly HashSet<string> _claimedThisSession = new HashSet<string>();

        public void Execute(TimedEvent timedEvent, string rewardId, List<RewardItemConfig> timedEventRewards)
        {
            string rewardUniqueHash = $"{timedEvent.id}_{rewardId}";
            if (_claimedThisSession.Contains(rewardUniqueHash))
            {
                SBDebug.LogError($"Already claimed reward {rewardId} from {timedEvent.id}");

                return;
            }

            // The key is added before the grant runs, so a second call with the same key is
            // rejected from this point on.
            _claimedThisSession.Add(rewardUniqueHash);

            ClaimRewardItemTrackingData trackingData = new ClaimRewardItemTrackingData();
            _commandFactory.Get<ClaimRewardItemCommand>().Execute(timedEventRewards, "timed_event", timedEvent.id, false, ref trackingData);
            _userDataModel.ModifyProgress(new MarkTimedEventRewardsCollectedTransaction(timedEvent, rewardId));

            int claimedLevel = 0;
            if (timedEvent.Type == TimedEventConstants.Type.TreasureHunt)
            {
                int claimedId = timedEvent.config.treasureHuntConfig.levelNodes.FindIndex(n => n.rewardId == rewardId);
                // FindIndex returns -1 when no node matches, giving level 0, the same value other
                // event types keep; a match at index 2 gives level 3.
                claimedLevel = claimedId + 1;
            }
            else if (timedEvent.Type == TimedEventConstants.Type.Survival)
            {
                int claimedId = timedEvent.config.survivalConfig.levelNodes.FindIndex(n => n.rewardId == rewardId);
                claimedLevel = claimedId + 1;
            }

            _commandFactory.Get<TrackTimedEventCollectRewardCommand>().Execute(claimedLevel.ToString(), trackingData, timedEvent);

            if (timedEvent.IsComplete())
            {
                _commandFactory.Get<TrackTimedEventCompleteCommand>().Execute(timedEvent);
            }
        }
    }
}
