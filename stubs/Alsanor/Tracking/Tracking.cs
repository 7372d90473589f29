// Stand-in for the maker's tracking SDK (Alsanor.Services.Tracking and TrackingV2): no tracking server; the link the host opened the app from arrives on the next app-link check.
using System;

namespace Alsanor.Services.Tracking.Calls
{
    public static class AppLinks
    {
        public static event Action<string> OnAppLink;

        internal static void Raise(string appLink)
        {
            OnAppLink?.Invoke(appLink);
        }
    }
}

namespace Alsanor.Services.Tracking.LifeCycle
{
    public static class TrackingLifeCycleDispatcher
    {
        private static string _pendingAppLink;

        /// <summary>The host opened the app from this link; the next check hands it on.</summary>
        public static void OpenFromAppLink(string appLink)
        {
            _pendingAppLink = appLink;
        }

        internal static string TakePendingAppLink()
        {
            string appLink = _pendingAppLink;
            _pendingAppLink = null;
            return appLink;
        }

        /// <summary>Raises the app-link event for the link the app was opened from, once.</summary>
        public static void CheckAppLinks()
        {
            string appLink = TakePendingAppLink();
            if (appLink != null) Calls.AppLinks.Raise(appLink);
        }
    }
}

namespace Alsanor.Services.TrackingV2
{
    public interface ITrackingService
    {
        bool IsApplicationReady();
        bool IsV2Enabled();
    }
}

namespace Alsanor.Services.TrackingV2.Calls
{
    public static class AppLinks
    {
        public static event Action<string> OnAppLink;

        internal static void Raise(string appLink)
        {
            OnAppLink?.Invoke(appLink);
        }
    }
}

namespace Alsanor.Services.TrackingV2.LifeCycle
{
    public static class TrackingLifeCycleDispatcher
    {
        /// <summary>Raises the app-link event for the link the app was opened from, once.</summary>
        public static void CheckAppLinks()
        {
            string appLink = Tracking.LifeCycle.TrackingLifeCycleDispatcher.TakePendingAppLink();
            if (appLink != null) Calls.AppLinks.Raise(appLink);
        }
    }
}
