/*
 * Its Execute makes no change to the inventory.
 */
namespace fenlevio.application
{
    public class CI_CoinWheelFreeSpinTransaction : BaseInventoryTransaction
    {
        public CI_CoinWheelFreeSpinTransaction()
        {
        }

        public override void Execute(UserInventory inventory)
        {
        }
    }
}
