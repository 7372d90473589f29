/*
 * Contract for producing string inputs and passing them to an IConsumer through coroutines, with a
 * count of available items and a close step.
 */
using System.Collections;

namespace Alsanor.Services.ErrorAnalytics
{
	public interface IProducerStrategy
	{
		IEnumerator Produce(string input);

		IEnumerator Consume(IConsumer consumer);

		IEnumerator Map(IConsumer consumer);

		int AvailableCount();

		void Close();
	}
}
