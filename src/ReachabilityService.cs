/*
 * Reports the device's network connection by translating Unity's Application.internetReachability
 * into the project's NetworkType. IsOnline is true for any value other than NetworkType.None. Both
 * properties read the Unity value again on each access, so nothing is cached between calls.
 */
using UnityEngine;

namespace fenlevio
{
        public class ReachabilityService : IReachabilityService, IInjectable
        {
                public bool IsOnline => Network != NetworkType.None;

                public NetworkType Network
                {
                        get
                        {
                                // Carrier data maps to Cellular and local-area-network
                                // reachability maps to WiFi. Any other value, including
                                // NotReachable, falls to None, which makes IsOnline false.
                                switch (Application.internetReachability)
                                {
                                        case NetworkReachability.ReachableViaCarrierDataNetwork:
                                                return NetworkType.Cellular;
                                        case NetworkReachability.ReachableViaLocalAreaNetwork:
                                                return NetworkType.WiFi;
                                        default:
                                                return NetworkType.None;
                                }
                        }
                }
        }
}
