/*
 * Read-only shared inventory: the device-based player spending value and whether extended lives
 * are unlocked.
 */
namespace fenlevio.application
{
    public interface ISharedInventoryReadonly
    {
        IDeviceBasedFloatReadonly GetDeviceBasedPlayerSpending();
        bool HasUnlockedExtendedLives();
    }
}
