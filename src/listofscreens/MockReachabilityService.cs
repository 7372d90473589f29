/*
 * Reachability service whose online flag and network type are plain settable properties.
 */
using fenlevio.application;

namespace fenlevio.listofscreens
{
    public class MockReachabilityService : IReachabilityService
    {
        public bool IsOnline
        {
            get;
            set;
        }

        public NetworkType Network
        {
            get;
            set;
        }
    }
}
