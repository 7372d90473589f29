using System.Collections;
using UnityEngine;

namespace fenlevio.foundation
{
	/// <summary>
	/// An asynchronous command without parameters: subclasses write Run, callers yield on
	/// ExecuteAsync.
	/// </summary>
	public abstract class AsyncCommand : BaseAsyncCommand
	{
		public Coroutine ExecuteAsync()
		{
			return StartCoroutine(Run());
		}

		protected abstract IEnumerator Run();
	}
}
