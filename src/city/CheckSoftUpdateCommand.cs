/*
 * Runs only when the soft update feature flag is on, comparing the running app version with the
 * latest version in the general config. If the running one is lower, it adds a breadcrumb, tracks
 * an event and waits on the soft update modal.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Versioning;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CheckSoftUpdateCommand : AsyncCommand
    {
        [Inject]
        protected FeatureFlags _featureFlags;
        [Inject]
        protected ConfigService _configService;
        [Inject]
        protected ITrackingService _trackingService;
        
        protected override IEnumerator Run()
        {
            if (_featureFlags.softUpdate)
            {
                var generalConfig = _configService.GetConfig<GeneralConfig>();
                var latestVersion = Version.GetVersionFromString(generalConfig.latestVersionForSoftUpdate);
                var ourVersion = Version.Load();

                // An equal or higher version shows nothing, and the command ends without yielding.
                if (ourVersion.IsLowerThan(latestVersion))
                {
                    SBDebug.AddBreadcrumb("Soft update");
                    _trackingService.TrackEvent("soft_update_after_error");
                    yield return _commandFactory.Get<ShowModalDialogCommand<SoftUpdateRoot>>().ExecuteAsync();
                }
            }
        }
    }
}
