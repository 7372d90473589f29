/*
 * Sets the time of the next life refill in the lives model, which GetNextIncrementTime reads back.
 */
using System;

namespace fenlevio.application
{
    public class SetNextIncrementLivesTimeTransaction : BaseInventoryTransaction
    {
        private readonly DateTime _time;

        public SetNextIncrementLivesTimeTransaction(DateTime time)
        {
            _time = time;
        }
        public override void Execute(UserInventory inventory)
        {
            inventory.livesModel.nextIncrementTime = _time;
        }
    }
}
