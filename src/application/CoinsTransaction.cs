/*
 * Adds a signed delta to the coin balance, so negative values spend coins; SetCoinsTransaction
 * sets an absolute amount instead.
 */
namespace fenlevio.application
{
    public class CoinsTransaction : BaseInventoryTransaction
    {
        private readonly int _delta;

        public CoinsTransaction(int delta)
        {
            _delta = delta;
        }

        public override void Execute(UserInventory inventory)
        {
            inventory.coins += _delta;
        }
    }
}
