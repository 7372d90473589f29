/*
 * Wraps the static FB API and keeps a LoginState of its own next to it. Initialize has to run
 * first: it sets the Graph API version and starts the SDK once, and after that init completes
 * LoginState shows whether a session is already open. Login and Logout then move the state and
 * dispatch their signals, which listeners use to learn the outcome.
 */
using System.Collections.Generic;
using Alsanor.Signals;
using Facebook.Unity;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
	/// <summary>
	/// Facebook sign-in through the Facebook SDK: Initialize starts the SDK, Login asks for the
	/// read permissions, and both login and logout end by raising their signals.
	/// </summary>
	public class FacebookService : MonoBehaviour, IFacebookService
	{
		private static readonly List<string> READ_PERMISSIONS = new List<string> { "public_profile", "user_friends" };

		private readonly Signal _loginCompleteSignal = new Signal();
		private readonly Signal _logoutCompleteSignal = new Signal();
		private ITrackingService _trackingService;

		public LoginState LoginState { get; private set; }

		public string UserId
		{
			// Null whenever no session is open, so callers must check for null before using the
			// id.
			get { return FB.IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : null; }
		}

		public string UserTokenString
		{
			get { return FB.IsLoggedIn ? AccessToken.CurrentAccessToken.TokenString : null; }
		}

		public Signal LoginCompleteSignal { get { return _loginCompleteSignal; } }

		public Signal LogoutCompleteSignal { get { return _logoutCompleteSignal; } }

		public void Initialize(ITrackingService trackingService, string graphAPIVersion)
		{
			_trackingService = trackingService;
			LoginState = LoginState.LoggedOut;
			FB.GraphApiVersion = graphAPIVersion;
			// If the SDK is already running, the completion handler runs at once, so LoginState is
			// still brought up to date.
			if (!FB.IsInitialized)
			{
				FB.Init(SbsEnvironment.CurrentFacebookId, HandleInitComplete);
			}
			else
			{
				HandleInitComplete();
			}
		}

		public void Login()
		{
			// A second Login while one is pending is ignored and raises no extra signal.
			if (LoginState == LoginState.LoggingIn)
			{
				return;
			}
			LoginState = LoginState.LoggingIn;
			FB.LogInWithReadPermissions(READ_PERMISSIONS, HandleLoginResult);
		}

		public void Logout()
		{
			FB.LogOut();
			LoginState = LoginState.LoggedOut;
			_logoutCompleteSignal.Dispatch();
		}

		private void HandleInitComplete()
		{
			FB.ActivateApp();
			LoginState = FB.IsLoggedIn ? LoginState.LoggedIn : LoginState.LoggedOut;
		}

		private void HandleLoginResult(ILoginResult result)
		{
			// A cancel, an error or a missing session all end as LoggedOut; only an error is
			// logged, and the signal fires in every case.
			if (FB.IsLoggedIn && string.IsNullOrEmpty(result.Error) && !result.Cancelled)
			{
				LoginState = LoginState.LoggedIn;
			}
			else
			{
				LoginState = LoginState.LoggedOut;
				if (!string.IsNullOrEmpty(result.Error))
				{
					SBDebug.LogWarning("Facebook login failed", result.Error);
				}
			}
			_loginCompleteSignal.Dispatch();
		}
	}
}
