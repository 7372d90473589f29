/*
 * Identity provider built on the Google Play Games plugin. The constructor configures, initializes
 * and activates the platform, and authentication and sign-out then go through
 * PlayGamesPlatform.Instance. The provider id is google_play.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace Alsanor.Services.GimpedIdentity
{
	public class GooglePlayIdentityProvider : APrimaryIdentityProvider
	{
		public GooglePlayIdentityProvider()
		{
			PlayGamesClientConfiguration clientConfiguration = new PlayGamesClientConfiguration.Builder()
			    .Build();
			
			PlayGamesPlatform.InitializeInstance (clientConfiguration);

			PlayGamesPlatform.DebugLogEnabled = true;
			// Activation makes Play Games Unity's active Social platform, which is why IsLoggedIn
			// and the inherited CreateIdentity can read Social.localUser.
			PlayGamesPlatform.Activate ();
		}

		public override bool IsLoggedIn {
			get {
				// Counts as logged in if either Unity's Social user or the plugin's own state
				// reports authentication.
				return Social.localUser.authenticated || PlayGamesPlatform.Instance.IsAuthenticated ();
			}
		}

		public override void Authenticate (AuthenticationResultHandler resultHandler, bool silent)
		{
			Debug.Log ("GooglePlayIdentityProvider PlayGames calling authenticate");

			var authenticationHandler = new System.Action<bool> (success => {
				Debug.Log ("GooglePlayIdentityProvider PlayGames authenticate result " + success);
				resultHandler.Invoke (success);
			});

			// Unlike the Game Center provider, the silent flag is passed through to the plugin.
			PlayGamesPlatform.Instance.Authenticate (authenticationHandler, silent);
		}

		public override void Logout ()
		{
			PlayGamesPlatform.Instance.SignOut ();
		}

		public override string ProviderId {
			get {
				return "google_play";
			}
		}
    }
}
