/*
 * Records one coin wheel spin by using one ticket and adding one step to the jackpot bar, which a
 * jackpot win sets back to zero.
 */
namespace fenlevio.application
{
    public class CoinWheelSpinTransaction : BaseInventoryTransaction
    {
        public CoinWheelSpinTransaction()
        {
        }

        public override void Execute(UserInventory inventory)
        {
            inventory.coinWheelInventory.spinTickets--;
            inventory.coinWheelInventory.jackpotBarCounter++;
        }
    }
}
