using System;

namespace fenlevio.application
{
    /// <summary>
    /// The wheel can be spun again once nextSpinTime is in the past, stored as UTC.
    /// </summary>
    [Serializable]
    public class IngameWheelInventory : IWheelInventoryReadonly
    {
        public DateTime nextSpinTime;
        
        public DateTime NextSpinTime() { return nextSpinTime; }

        /// <summary>
        /// The in-game wheel spins on its timer only; it holds no tickets.
        /// </summary>
        public int GetSpinTickets() { return 0; }
    }
}
