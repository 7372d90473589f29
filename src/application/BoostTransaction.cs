/*
 * Changes the stock of one boost type by a signed delta and leaves the update itself to
 * UserInventory.ChangeBoostAmount.
 */
using fenlevio.gameplay;

namespace fenlevio.application
{
    public class BoostTransaction : BaseInventoryTransaction
    {
        private readonly BoostType _boostType;
        private readonly int _delta;

        public BoostTransaction(BoostType boostType, int delta)
        {
            _boostType = boostType;
            _delta = delta;
        }

        public override void Execute(UserInventory inventory)
        {
            inventory.ChangeBoostAmount(_boostType, _delta);
        }
    }
}
