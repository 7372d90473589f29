using UnityEngine;

namespace Alsanor.Services.Identity
{
	public class DummyIdentityProvider : APrimaryIdentityProvider
	{
		private static int _counter;
		private bool _isLoggedIn = false;

		public override void Authenticate(AuthenticationResultHandler resultHandler, bool silent)
		{
			Utils.Log.Info("DummyIdentityProvider GameCenter calling authenticate");

			// _counter is static, so the pattern is shared by all instances: attempts 1 and 2
			// fail, 3 succeeds, 4 and 5 fail, 6 succeeds.
			_counter++;
			Debug.Log("ATTEMPT " + _counter);

			//fail authentication for 2 subsequent calls
			if (_counter % 3 != 0)
			{
				Debug.Log("ATTEMPT REJECTED");
				resultHandler (false);
				return;
			}

			_isLoggedIn = true;

			resultHandler (true);
		}

		private string GetId()
		{
			return null;
		}

		public override void Logout ()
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
				//the intention is to mimic the same behavior of the second identity provider and not changing the identity from user to user
				return "game_center";
			}
		}

		/// <summary>
		/// Null until an Authenticate call succeeds. userId is always null because GetId returns
		/// null.
		/// </summary>
		public override Identity CreateIdentity()
		{
			if (!_isLoggedIn)
			{
				return null;
			}

			var identity = new Identity {
				providerId = this.ProviderId,
				accessToken = null,
				userId = GetId(),
			};
			return identity;
		}
	}
}
