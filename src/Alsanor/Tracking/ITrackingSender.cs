/*
 * Queues tracking URLs and later sends all queued ones, each step running as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Tracking
{
	public interface ITrackingSender
	{
		IEnumerator Queue (string url);

		IEnumerator ConsumeAll ();
	}
}
