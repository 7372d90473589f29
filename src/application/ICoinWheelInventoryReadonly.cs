/*
 * Extends the wheel inventory read view with the jackpot bar counter and the jackpots-won counter.
 */
namespace fenlevio.application
{
    public interface ICoinWheelInventoryReadonly : IWheelInventoryReadonly
    {
        int GetJackpotBarCounter();
        int GetJackpotsWonCounter();
    }
}
