/*
 * Marks a timed reward as spent for the current gameplay by removing it from the snapshot model.
 */
using fenlevio.application;

namespace fenlevio.gameplay
{
    public class UseTimedRewardCommand : BaseNoAllocCommand
    {
        [Inject] protected TimedRewardsGameplaySnapshotModel _timedRewardsGameplaySnapshotModel;

        public void Execute(TimedRewardType reward)
        {
            // List.Remove drops only the first matching entry and does nothing if the type is
            // absent.
            _timedRewardsGameplaySnapshotModel.availableRewards.Remove(reward);
        }
    }
}
