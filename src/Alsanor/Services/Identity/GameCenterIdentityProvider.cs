/*
 * Authenticates through Unity's Social.localUser and passes its success flag to the handler. Login
 * state is read back from the same user, and the identity comes from the inherited CreateIdentity
 * under the provider key game_center.
 */
using UnityEngine;

namespace Alsanor.Services.Identity
{
	public class GameCenterIdentityProvider : APrimaryIdentityProvider
	{
		public GameCenterIdentityProvider()
		{
		}

		public override void Authenticate(AuthenticationResultHandler resultHandler, bool silent)
		{
			Utils.Log.Info("GameCenterIdentityProvider GameCenter calling authenticate");

			Social.localUser.Authenticate((bool success) => {
				Debug.Log("GameCenterIdentityProvider GameCenter authenticate result " + success);
				resultHandler(success);
			});
		}

		public override void Logout()
		{
		}

		public override bool IsLoggedIn
		{
			get
			{
				return Social.localUser.authenticated;
			}
		}

		public override string ProviderId
		{
			get
			{
				return "game_center";
			}
		}
	}
}
