/*
 * Consumer contract that takes one product string and yields boolean results as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Services.ErrorAnalytics
{
	public interface IConsumer
	{
		IEnumerator<bool> Consume(string product);
	}
}
