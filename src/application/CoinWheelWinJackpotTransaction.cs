/*
 * Records a coin wheel jackpot win by emptying the jackpot bar that spins fill and counting one
 * more jackpot won.
 */
namespace fenlevio.application
{
    public class CoinWheelWinJackpotTransaction : BaseInventoryTransaction
    {
        public CoinWheelWinJackpotTransaction()
        {
        }

        public override void Execute(UserInventory inventory)
        {
            inventory.coinWheelInventory.jackpotBarCounter = 0;
            inventory.coinWheelInventory.jackpotsWonCounter++;
        }
    }
}
