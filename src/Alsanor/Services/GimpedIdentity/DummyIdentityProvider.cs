/*
 * Fakes a login flow. Authenticate succeeds only on every third call and sets a local flag that
 * IsLoggedIn and CreateIdentity read, and Logout clears it. Social.localUser is never consulted.
 */
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Services.GimpedIdentity
{
	public class DummyIdentityProvider : APrimaryIdentityProvider
	{
		private bool _isLoggedIn;

		/// <summary>
		/// Static, so attempts are counted across all instances. Calls 3, 6 and 9 succeed, while 1,
		/// 2, 4 and 5 are rejected without changing _isLoggedIn.
		/// </summary>
		private static int _counter = 0;

		public DummyIdentityProvider()
		{
		}

		#region implemented abstract members of APrimaryIdentityProvider
		/// <summary>
		/// Ignores silent and invokes the handler synchronously before returning.
		/// </summary>
		public override void Authenticate(AuthenticationResultHandler resultHandler, bool silent)
		{
			Log.Info("DummyIdentityProvider GameCenter calling authenticate");
			_counter++;
			Debug.Log("ATTEMPT " + _counter);

			//Dummy login stuff
			if (_counter % 3 == 0)
			{
				_isLoggedIn = true;
				resultHandler.Invoke(true);
			}
			else
			{
				Debug.Log("ATTEMPT REJECTED");
				resultHandler.Invoke(false);
			}
		}

		private string GetId()
		{
			return null;
		}

		public override void Logout()
		{
			_isLoggedIn = false;
		}

		public override bool IsLoggedIn
		{
			get
			{
				return _isLoggedIn;
			}
		}

		public override string ProviderId
		{
			get
			{
				return "game_center";
			}
		}
		#endregion
		
		/// <summary>
		/// Checks only the local flag, unlike the base version, and takes userId from GetId.
		/// </summary>
		public override Identity CreateIdentity()
		{
			if (!_isLoggedIn)
			{
				return null;
			}

			return new Identity
			{
				providerId = ProviderId,
				accessToken = null,
				userId = GetId()
			};
		}
	}
}
