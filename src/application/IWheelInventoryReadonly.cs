namespace fenlevio.application
{
    /// <summary>
    /// Read-only wheel state: spin tickets owned.
    /// </summary>
    public interface IWheelInventoryReadonly
    {
        int GetSpinTickets();
    }
}
