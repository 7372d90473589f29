/*
 * Records a reward id as collected for a timed event. The id is added to the event's collected
 * list only when IsRewardCollected reports it as not collected.
 */
using fenlevio.application;

namespace fenlevio.city
{
    public class MarkTimedEventRewardsCollectedTransaction : BaseProgressTransaction
    {
        private TimedEvent _timedEvent;
        private string _rewardId;

        public MarkTimedEventRewardsCollectedTransaction(TimedEvent timedEvent, string rewardId)
        {
            _timedEvent = timedEvent;
            _rewardId = rewardId;
        }

        public override void Execute(UserProgress progress)
        {
            var entry = progress.timedEventsProgress.GetWritableEntryForEventWithUUID(_timedEvent.id);
            // A second call with the same id adds nothing once IsRewardCollected reports that id.
            if (!entry.IsRewardCollected(_rewardId))
            {
                entry.collectedRewardIds.Add(_rewardId);
            }
        }
    }
}
