/*
 * Base for identity providers: subclasses supply login state, a provider key, authentication and
 * logout, while the default CreateIdentity builds an identity from Unity's Social.localUser and
 * returns null until that user is authenticated.
 */
using UnityEngine;

namespace Alsanor.Services.Identity
{
	public abstract class APrimaryIdentityProvider
	{
		public abstract bool IsLoggedIn { get; }

		public abstract string ProviderId { get; }

		public abstract void Authenticate(AuthenticationResultHandler resultHandler, bool silent);

		public abstract void Logout();

		public virtual Identity CreateIdentity()
		{
			if (!Social.localUser.authenticated)
			{
				return null;
			}

			Identity identity = new Identity
			{
				userId = Social.localUser.id,
				providerId = ProviderId,
			};

			return identity;
		}
	}
}
