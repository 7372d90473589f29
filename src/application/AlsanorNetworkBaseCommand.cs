/*
 * Base command that decides whether cross-linking to the Alsanor network may run on this device.
 * It requires a feature flag, then checks an A/B holdout computed from the numeric device id and a
 * device-model blacklist from the general config, leaving a breadcrumb whenever either check
 * excludes the device.
 */
using fenlevio.foundation;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace fenlevio.application
{
public class AlsanorNetworkBaseCommand : BaseCommand
{
    [Inject] protected IAlsanorNetworkXLinkService _alsanorNetworkXLinkService;
    [Inject] protected FeatureFlags _featureFlags;
    [Inject] protected ConfigService _configService;

    protected bool IsAlsanorNetCrossLinkingAllowed()
    {
        // && short-circuits, so the holdout and blacklist checks, and their breadcrumbs, run only
        // when the feature flag is on.
        return _featureFlags.alsanorNetworkCrossLinking && !IsDeviceIdExcludedInABTest() && !IsDeviceBlacklisted();
    }

    protected bool IsDeviceBlacklisted()
    {
        bool isBlacklisted = false;
        List<string> blacklist = _configService.GetConfig<GeneralConfig>().alsanorNetworkDeviceBlacklist;
        if (blacklist != null && blacklist.Contains(SystemInfo.deviceModel))
        {
            SBDebug.AddBreadcrumb("ALSANOR NETWORK : Don't show Alsanor Network because " + SystemInfo.deviceModel + " is blacklisted");
            isBlacklisted = true;
        }
        return isBlacklisted;
    }

    protected bool IsDeviceIdExcludedInABTest()
    {
        bool isExcluded = false;
        long convertedUniqueID;
        if (Int64.TryParse(Alsanor.Core.DeviceInfo.DeviceId.uniqueIdentifier, out convertedUniqueID))
        {
            int deviceABTestDivide = _configService.GetConfig<GeneralConfig>().alsanorNetworkXLinkABTestDivider;
            // Example: id 1003 with divider 10 leaves 3, so the device is held out; a divider of 0
            // makes % throw DivideByZeroException. An id that does not parse as a long is never
            // excluded, only warned about.
            isExcluded = convertedUniqueID % deviceABTestDivide == 3/*hardcoded holdout group*/;
        }
        else
        {
            SBDebug.LogWarning("CROSSLINKING: Couldn't parse device id", null);
        }

        if (isExcluded)
        {
            SBDebug.AddBreadcrumb("ALSANOR NETWORK : Don't show Alsanor Network because this device is part of the hardcoded holdout group");
        }
        return isExcluded;
    }
}
}
