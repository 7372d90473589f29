/*
 * Declares a read view with one value: the number of extra shots packages.
 */
namespace fenlevio.application
{
    public interface IExtraShotsInventoryReadonly
    {
        int GetExtraShotsPackages();
    }
}
