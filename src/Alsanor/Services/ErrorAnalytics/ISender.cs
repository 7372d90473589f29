/*
 * Posts a byte body with headers to an endpoint and yields the HTTP status code.
 */
using System.Collections.Generic;
using System.Net;

namespace Alsanor.Services.ErrorAnalytics
{
	public interface ISender
	{
		IEnumerator<HttpStatusCode> Post(string endpoint, byte[] body, Dictionary<string, string> headers);
	}
}
