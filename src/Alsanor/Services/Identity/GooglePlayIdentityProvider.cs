/*
 * Identity provider backed by the Google Play Games plugin. Construction configures and activates
 * the platform, and authentication and sign-out go through the plugin instance, whose success flag
 * reaches the handler. The identity itself comes from the inherited CreateIdentity using
 * Social.localUser.
 */
using System;
using UnityEngine;

namespace Alsanor.Services.Identity
{
	public class GooglePlayIdentityProvider : APrimaryIdentityProvider
	{
		public GooglePlayIdentityProvider()
		{
			// recommended for debugging:
			GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
			// Each construction repeats initialization with a default configuration and turns
			// debug logging on.
			GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
			GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;

			// Activate the Google Play Games platform
			GooglePlayGames.PlayGamesPlatform.Activate();
		}

		public override bool IsLoggedIn
		{
			get
			{
				// Counts as logged in when either Unity's Social user or the plugin instance
				// reports authentication.
				return Social.localUser.authenticated || GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated ();
			}
		}

		public override void Authenticate(AuthenticationResultHandler resultHandler, bool silent)
		{
			Debug.Log("GooglePlayIdentityProvider PlayGames calling authenticate");
			Action<bool> action = (bool success) => {
				Debug.Log("GooglePlayIdentityProvider PlayGames authenticate result " + success);
				resultHandler(success);
			};
			GooglePlayGames.PlayGamesPlatform.Instance.Authenticate(action, silent);
		}

		public override void Logout()
		{
			GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
		}
	
		public override string ProviderId
		{
			get
			{
				return "google_play";
			}
		}
	}
}
