// Stand-in for Prime31's Google Cloud Messaging plugin (Prime31): there is no push service here, so registration
// answers failed on the next frame.
using System;
using UnityEngine;
#pragma warning disable CS0067 // registration never succeeds here

namespace Prime31
{
    public static class GoogleCloudMessaging
    {
        public static void register(string gcmSenderId)
        {
            ServiceStandIns.NextFrame.Run(() => GoogleCloudMessagingManager.RaiseRegistrationFailed("no push service available"));
        }
    }

    public static class GoogleCloudMessagingManager
    {
        public static event Action<string> registrationSucceededEvent;
        public static event Action<string> registrationFailedEvent;

        internal static void RaiseRegistrationFailed(string error)
        {
            Debug.Log("GoogleCloudMessaging registration failed: " + error);
            var handler = registrationFailedEvent;
            if (handler != null)
            {
                handler(error);
            }
        }
    }
}
