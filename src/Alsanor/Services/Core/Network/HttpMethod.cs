/*
 * Lists the five HTTP verbs that network requests can use.
 */
namespace Alsanor.Services.Core.Network
{
	public enum HttpMethod
	{
		GET,
		POST,
		PUT,
		HEAD,
		DELETE
	}
}
