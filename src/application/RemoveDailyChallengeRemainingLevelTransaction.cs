/*
 * Removes one node path from the daily challenge's remaining nodes, reached through the
 * inventory's GetDailyChallengeInventory accessor rather than the dailyChallengeModel field.
 */
using fenlevio.city;

namespace fenlevio.application
{
    public class RemoveDailyChallengeRemainingLevelTransaction : BaseInventoryTransaction
    {
        private readonly NodePath _nodePath;
        public RemoveDailyChallengeRemainingLevelTransaction(NodePath nodePath)
        {
            _nodePath = nodePath;
        }

        public override void Execute(UserInventory inventory)
        {
            inventory.GetDailyChallengeInventory().GetRemainingNodes().Remove(_nodePath);
        }
    }
}
