/*
 * Callback that receives whether an identity provider's authentication attempt succeeded.
 */
namespace Alsanor.Services.Identity
{
	public delegate void AuthenticationResultHandler(bool success);
}
