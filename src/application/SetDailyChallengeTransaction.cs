/*
 * Replaces the inventory's daily challenge model with the one given at construction, so all
 * earlier challenge fields, including collected and valid, are replaced together.
 */
using fenlevio.city;

namespace fenlevio.application
{
    public class SetDailyChallengeTransaction : BaseInventoryTransaction
    {
        private readonly DailyChallengeModel _dailyChallengeModel;
        public SetDailyChallengeTransaction(DailyChallengeModel dailyChallengeModel)
        {
            _dailyChallengeModel = dailyChallengeModel;
        }
        public override void Execute(UserInventory inventory)
        {
            inventory.dailyChallengeModel = _dailyChallengeModel;
        }
    }
}
