/*
 * Records an ad wheel jackpot win by emptying the jackpot bar that spins fill and counting one
 * more jackpot won.
 */
namespace fenlevio.application
{
    public class AdWheelWinJackpotTransaction : BaseInventoryTransaction
    {
        public AdWheelWinJackpotTransaction()
        {
        }

        public override void Execute(UserInventory inventory)
        {
            inventory.adWheelInventory.jackpotBarCounter = 0;
            inventory.adWheelInventory.jackpotsWonCounter++;
        }
    }
}
