/*
 * Abstract base for identity providers. Subclasses supply the provider id, login state,
 * authentication and logout, and CreateIdentity builds an Identity from Unity's Social.localUser.
 */
using UnityEngine;
using Alsanor.Core.Utilities;

namespace Alsanor.Services.GimpedIdentity
{
	public abstract class APrimaryIdentityProvider
	{
		public abstract string ProviderId { get; }
		public abstract bool IsLoggedIn { get; }

		public abstract void Authenticate(AuthenticationResultHandler resultHandler, bool silent);
		public abstract void Logout();

		/// <summary>
		/// Returns null unless Social.localUser is authenticated. Otherwise it pairs the local
		/// user's id with this provider's ProviderId and leaves accessToken unset.
		/// </summary>
		public virtual Identity CreateIdentity()
		{
			if (!Social.localUser.authenticated)
			{
				return null;
			}

			return new Identity {
				userId = Social.localUser.id,
				providerId = ProviderId
			};
		}
	}
}
