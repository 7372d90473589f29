// Stand-in for the maker's tracking SDK (Alsanor.Services.Tracking and TrackingV2): no tracking server, so no app link ever arrives.
using System;

namespace Alsanor.Services.Tracking.Calls
{
    public static class AppLinks
    {
        public static event Action<string> OnAppLink;
    }
}

namespace Alsanor.Services.Tracking.LifeCycle
{
    public static class TrackingLifeCycleDispatcher
    {
        /// <summary>Asks the tracking server for a pending app link; there is none.</summary>
        public static void CheckAppLinks() { }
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
    }
}

namespace Alsanor.Services.TrackingV2.LifeCycle
{
    public static class TrackingLifeCycleDispatcher
    {
        /// <summary>Asks the tracking server for a pending app link; there is none.</summary>
        public static void CheckAppLinks() { }
    }
}
