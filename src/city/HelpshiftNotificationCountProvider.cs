/*
 * Passes the Helpshift service's notification count through as the badge count, or 0 while the
 * helpshift feature flag is off.
 */
using JetBrains.Annotations;
using fenlevio.application;

namespace fenlevio.city
{
    [UsedImplicitly]
    public class HelpshiftNotificationCountProvider : BaseNotificationCountProvider
    {
        [Inject]
        protected IHelpshiftService _helpshiftService;

        [Inject]
        protected FeatureFlags _featureFlags;

        protected override int UpdateNotificationCount()
        {
            int notificationCount = 0;

            // While the flag is off the service is not queried at all.
            if (_featureFlags.helpshift)
            {
                notificationCount = _helpshiftService.GetNotificationCount();
            }

            return notificationCount;
        }
    }
}
