/*
 * Declares a read view that exposes one float, its cross-device value.
 */
namespace fenlevio.application
{
    public interface IDeviceBasedFloatReadonly
    {
        float GetCrossDeviceValue();
    }
}
