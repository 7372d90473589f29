/*
 * Declares NetworkType, with None as 0, and an injectable service that reports whether the device
 * is online and which network type is in use.
 */
using fenlevio.foundation;

namespace fenlevio
{
    public enum NetworkType
    {
        None = 0,
        Cellular = 1,
        WiFi = 2
    }

    public interface  IReachabilityService : IInjectable 
    {
        bool IsOnline { get; }
        NetworkType Network { get; }
    }
}
