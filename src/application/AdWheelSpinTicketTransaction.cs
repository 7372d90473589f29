/*
 * Adds a signed number of spin tickets to the ad wheel inventory, so a negative delta removes
 * tickets.
 */
namespace fenlevio.application
{
    public class AdWheelSpinTicketTransaction : BaseInventoryTransaction
    {
        /// <summary>
        /// Signed change applied on each Execute; running the same instance twice applies it twice.
        /// </summary>
        private readonly int _spinTicketDelta;
        public AdWheelSpinTicketTransaction(int spinTicketDelta)
        {
            _spinTicketDelta = spinTicketDelta;
        }
        public override void Execute(UserInventory inventory)
        {
            inventory.adWheelInventory.spinTickets += _spinTicketDelta;
        }
    }
}
