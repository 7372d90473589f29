/*
 * Records one ad wheel spin: uses one ticket and moves the jackpot bar forward one step, which
 * AdWheelWinJackpotTransaction sets back to zero.
 */
namespace fenlevio.application
{
    public class AdWheelSpinTransaction : BaseInventoryTransaction
    {
        public AdWheelSpinTransaction()
        {
        }
        public override void Execute(UserInventory inventory)
        {
            inventory.adWheelInventory.spinTickets--;
            inventory.adWheelInventory.jackpotBarCounter++;
        }
    }
}
