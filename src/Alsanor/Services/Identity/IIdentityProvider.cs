/*
 * Contract for a provider that has an Id and authenticates by reporting to a result handler.
 */
using Alsanor.Foundation.Json;
using Promises;

namespace Alsanor.Services.Identity
{
    public interface IIdentityProvider
    {
		string Id { get; }
		void Authenticate(AuthenticationResultHandler resultHandler);
    }
}
