/*
 * Networking contract: sending a request yields responses through a coroutine enumerator,
 * alongside a request factory, cache clearing and timing details of the last response.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Services.Core.Network.Unity
{
	public interface ISbsNetworking
	{
		IEnumerator<SbsResponse> Send(SbsRequest sbsRequest);

		SbsRequestFactory RequestFactory { get; }

		void ClearRequestCache();

		DateTime LastResponseTimestamp { get; }

		DateTime LastResponseDeviceTimeUtc { get; }

		long LastResponseBootTime { get; }
	}
}
