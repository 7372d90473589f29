/*
 * Overwrites the coin balance with a fixed amount, unlike CoinsTransaction, which adds a delta.
 */
namespace fenlevio.application
{
    public class SetCoinsTransaction : BaseInventoryTransaction
    {
        private readonly int _amount;

        public SetCoinsTransaction(int amount)
        {
            _amount = amount;
        }

        public override void Execute(UserInventory inventory)
        {
            inventory.coins = _amount;
        }
    }
}
