/*
 * Its Execute makes no change to the inventory.
 */
namespace fenlevio.application
{
    public class CI_AdWheelFreeSpinTransaction : BaseInventoryTransaction
    {
        public CI_AdWheelFreeSpinTransaction()
        {
        }

        public override void Execute(UserInventory inventory)
        {
        }
    }
}
