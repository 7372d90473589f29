/*
 * Replaces the daily challenge reward with a new default Reward and marks the challenge as not
 * valid.
 */
using fenlevio.city;

namespace fenlevio.application
{
    public class FixDailyChallengeRewardTransaction : BaseInventoryTransaction
    {
        public FixDailyChallengeRewardTransaction()
        {
        }
        public override void Execute(UserInventory inventory)
        {
            inventory.dailyChallengeModel.reward = new Reward();
            inventory.dailyChallengeModel.valid = false;
        }
    }
}
