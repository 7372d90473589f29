/*
 * Stores a churn prediction for one node, keyed by the string form of the node path.
 */
using fenlevio.city;

namespace fenlevio.application
{
    public class SetMonumentChurnPredictionTransaction : BaseInventoryTransaction
    {
        private readonly int _prediction;
        private readonly string _nodePath;

        public SetMonumentChurnPredictionTransaction(NodePath nodePath, int prediction)
        {
            _prediction = prediction;
            // Converted once at construction; on Execute the indexer adds or overwrites that key.
            _nodePath = nodePath.ToString();
        }
        public override void Execute(UserInventory inventory)
        {
            inventory.churnPredictionModel.churnPredictions[_nodePath] = _prediction;
        }
    }
}
