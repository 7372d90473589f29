using System;

namespace fenlevio.application
{
    /// <summary>
    /// Read-only wheel state: spin tickets owned and when the next spin is free.
    /// </summary>
    public interface IWheelInventoryReadonly
    {
        int GetSpinTickets();
        DateTime NextSpinTime();
    }
}
