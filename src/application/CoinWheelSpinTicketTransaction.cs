/*
 * Adds a signed number of coin wheel spin tickets; a negative delta takes tickets away, and the
 * same delta is applied on each Execute.
 */
namespace fenlevio.application
{
    public class CoinWheelSpinTicketTransaction : BaseInventoryTransaction
    {
        private readonly int _spinTicketDelta;

        public CoinWheelSpinTicketTransaction(int spinTicketDelta)
        {
            _spinTicketDelta = spinTicketDelta;
        }
        public override void Execute(UserInventory inventory)
        {
            inventory.coinWheelInventory.spinTickets += _spinTicketDelta;
        }
    }
}
