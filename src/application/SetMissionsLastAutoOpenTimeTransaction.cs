/*
 * Records a time supplied by the caller as the missions inventory's last auto-open time, which
 * GetLastAutoOpenTime reads back.
 */
using System;

namespace fenlevio.application
{
    public class SetMissionsLastAutoOpenTimeTransaction : BaseInventoryTransaction
    {
        private readonly DateTime _time;

        public SetMissionsLastAutoOpenTimeTransaction(DateTime time)
        {
            _time = time;
        }

        public override void Execute(UserInventory inventory)
        {
            inventory.missionsInventory.lastAutoOpenTime = _time;
        }
    }
}
