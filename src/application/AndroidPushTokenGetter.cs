/*
 * Requests an Android push token through Google Cloud Messaging and hands the token to the
 * caller's callback when registration succeeds.
 */
using System;
using Prime31;
namespace fenlevio.application
{
	public class AndroidPushTokenGetter : IPushTokenGetter
	{
		public AndroidPushTokenGetter()
		{
		}
		public void RequestToken(Action<string> updateTokenAction)
		{
			// Handlers are attached before register runs so its outcome reaches them.
			GoogleCloudMessagingManager.registrationSucceededEvent += updateTokenAction;
			GoogleCloudMessagingManager.registrationFailedEvent += delegate(string s)
			{
				// On failure the callback is never invoked; only a warning is logged.
				SBDebug.LogWarning("Google Cloud Messaging registration failed", null);
			};
			GoogleCloudMessaging.register("YOUR_GCM_SENDER_ID");
		}
	}
}
