/*
 * Marks the current daily challenge as collected and changes no other field of the challenge
 * model.
 */
using fenlevio.city;

namespace fenlevio.application
{
    public class CollectDailyChallengeTransaction : BaseInventoryTransaction
    {
        public CollectDailyChallengeTransaction()
        {
        }

        public override void Execute(UserInventory inventory)
        {
            inventory.dailyChallengeModel.collected = true;
        }
    }
}
