/*
 * Sets the life count to a fixed amount, replacing whatever value the lives model held.
 */
namespace fenlevio.application
{
    public class SetLivesTransaction : BaseInventoryTransaction
    {
        private readonly int _amount;

        public SetLivesTransaction(int amount)
        {
            _amount = amount;
        }

        public override void Execute(UserInventory inventory)
        {
            inventory.livesModel.lives = _amount;
        }
    }
}
