/*
 * Identity provider that hands authentication and login state to Unity's Social.localUser under
 * the id game_center. It inherits CreateIdentity, which reads the same local user.
 */
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Services.GimpedIdentity
{
	public class GameCenterIdentityProvider : APrimaryIdentityProvider
	{
		#region implemented abstract members of APrimaryIdentityProvider
		/// <summary>
		/// silent is not used. The handler receives the platform's success value whenever Social
		/// invokes the callback.
		/// </summary>
		public override void Authenticate(AuthenticationResultHandler resultHandler, bool silent)
		{
			Log.Info("GameCenterIdentityProvider GameCenter calling authenticate");
			Social.localUser.Authenticate((bool success) =>
			{
				Debug.Log("GameCenterIdentityProvider GameCenter authenticate result " + success);
				resultHandler.Invoke(success);
			});
		}

		/// <summary>
		/// Does nothing, so IsLoggedIn keeps reporting whatever Social.localUser says.
		/// </summary>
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
		#endregion
    }
}
