using System.Collections.Generic;
using Alsanor.Signals;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace fenlevio
{
	/// <summary>
	/// The player's platform identity (Google Play Games). A successful sign-in may bring another
	/// device's progress, so it asks for a user data sync and then reports the identity conflict
	/// as resolved.
	/// </summary>
	public class SocialIdentityService : MonoBehaviour, ISocialIdentityService
	{
		private const string HAS_LOGGED_IN_BEFORE_KEY = "SOCIAL_IDENTITY_HAS_LOGGED_IN_BEFORE";
		private const string TRACKING_LOGIN_STATE = "gpg_login";

		private readonly Signal _conflictResolutionComplete = new Signal();

		public LoginState LoginState { get; private set; }

		public Signal ConflictResolutionComplete { get { return _conflictResolutionComplete; } }

		public bool ShouldTrySyncUserData { get; set; }

		public void Initialize()
		{
			LoginState = LoginState.LoggedOut;
			PlayGamesPlatform.InitializeInstance(PlayGamesClientConfiguration.DefaultConfiguration);
			PlayGamesPlatform.Activate();
		}

		/// <summary>
		/// Asks interactively the first time, silently once the player has signed in before.
		/// </summary>
		public void TryFirstLoginOrSilentResignIn()
		{
			bool hasLoggedInBefore = PlayerPrefs.GetInt(HAS_LOGGED_IN_BEFORE_KEY, 0) == 1;
			Authenticate(hasLoggedInBefore);
		}

		public void Login()
		{
			Authenticate(false);
		}

		public void Logout()
		{
			PlayGamesPlatform.Instance.SignOut();
			LoginState = LoginState.LoggedOut;
		}

		/// <summary>
		/// A Facebook login may bring progress from another device too.
		/// </summary>
		public void HandleFacebookLogin()
		{
			ShouldTrySyncUserData = true;
			_conflictResolutionComplete.Dispatch();
		}

		public void AddTrackingParametersTo(Dictionary<string, object> data)
		{
			data[TRACKING_LOGIN_STATE] = LoginState == LoginState.LoggedIn ? 1 : 0;
		}

		private void Authenticate(bool silent)
		{
			if (LoginState == LoginState.LoggingIn || LoginState == LoginState.LoggedIn)
			{
				return;
			}
			LoginState = LoginState.LoggingIn;
			PlayGamesPlatform.Instance.Authenticate(HandleAuthenticated, silent);
		}

		private void HandleAuthenticated(bool success)
		{
			LoginState = success ? LoginState.LoggedIn : LoginState.LoggedOut;
			if (success)
			{
				PlayerPrefs.SetInt(HAS_LOGGED_IN_BEFORE_KEY, 1);
				PlayerPrefs.Save();
				ShouldTrySyncUserData = true;
				_conflictResolutionComplete.Dispatch();
			}
		}
	}
}
