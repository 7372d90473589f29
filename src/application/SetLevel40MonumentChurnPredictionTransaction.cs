/*
 * An inventory transaction that stores a churn prediction class. The churn command applies it
 * through ModifyInventory.
 */
namespace fenlevio.application
{
    public class SetLevel40MonumentChurnPredictionTransaction : BaseInventoryTransaction
    {
        readonly int _prediction;

        public SetLevel40MonumentChurnPredictionTransaction(int prediction)
        {
            _prediction = prediction;
        }

        /// <summary>
        /// The value is written exactly as given; this transaction does not check its range.
        /// </summary>
        public override void Execute(UserInventory inventory)
        {
            inventory.churnPredictionModel.level40MonumentChurnPrediction = _prediction;
        }
    }
}
