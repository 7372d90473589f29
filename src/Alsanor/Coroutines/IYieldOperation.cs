/*
 * Enumerator contract for coroutine steps that expose a context, a continuation, exception
 * handling and a final cleanup hook.
 */
using System;
using System.Collections;

namespace Alsanor.Coroutines
{
	public interface IYieldOperation : IEnumerator
	{
		EnumerationContext Context { get; }

		object GetContinuation ();
	
		bool HandlesException (Exception e);

		object HandleException (Exception e);

		void Finally();

	}
}
