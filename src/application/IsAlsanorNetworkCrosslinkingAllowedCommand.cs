/*
 * Decides whether cross-linking to the network is allowed on this device. All three conditions
 * must hold: the feature flag is on, the device is not in the A/B holdout, and the device model is
 * not in the configured blacklist. The holdout and blacklist checks leave breadcrumbs when they
 * filter a device.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class IsAlsanorNetworkCrosslinkingAllowedCommand : BaseCommand
    {
        [Inject]
        protected FeatureFlags _featureFlags;
        [Inject]
        protected ConfigService _configService;

        public bool Execute()
        {
            // The && chain stops at the first failing term, so when the flag is off neither device
            // check runs and neither leaves a breadcrumb.
            return _featureFlags.alsanorNetworkCrossLinking &&
                   !IsDeviceIdExcludedInABTest() &&
                   !IsDeviceBlacklisted();
        }

        protected bool IsDeviceBlacklisted()
        {
            var shouldFilter = false;
            var blacklist = _configService.GetConfig<GeneralConfig>().alsanorNetworkDeviceBlacklist;

            // A null blacklist means no device is filtered; otherwise the model string must match
            // an entry exactly.
            if (blacklist != null && blacklist.Contains(SystemInfo.deviceModel))
            {
                SBDebug.AddBreadcrumb("ALSANOR NETWORK : Don't show Alsanor Network because " + SystemInfo.deviceModel + " is blacklisted");
                shouldFilter = true;
            }

            return shouldFilter;
        }

        protected bool IsDeviceIdExcludedInABTest()
        {
            var shouldFilter = false;

            long deviceId;
            // A device id that does not parse as a long is never treated as excluded; only a
            // warning is logged.
            if (long.TryParse(Alsanor.Core.DeviceInfo.DeviceId.uniqueIdentifier, out deviceId))
            {
                var divider = _configService.GetConfig<GeneralConfig>().alsanorNetworkXLinkABTestDivider;
                // Example: with divider 7, device id 1234 gives 1234 % 7 = 2 and stays included,
                // while 1235 gives 3 and is excluded.
                shouldFilter = (deviceId % divider) == 3;
            }
            else
            {
                SBDebug.LogWarning("CROSSLINKING: Couldn't parse device id");
            }

            if (shouldFilter)
            {
                SBDebug.AddBreadcrumb("ALSANOR NETWORK : Don't show Alsanor Network because this device is part of the hardcoded holdout group");
            }

            return shouldFilter;
        }
    }
}
