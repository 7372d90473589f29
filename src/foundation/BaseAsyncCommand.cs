using System.Collections;
using UnityEngine;

namespace fenlevio.foundation
{
	/// <summary>
	/// A command that runs coroutines. It is no MonoBehaviour, so its coroutines run on the
	/// context's ICoroutineRunner; subclasses expose a Coroutine ExecuteAsync(...) to yield on.
	/// </summary>
	public abstract class BaseAsyncCommand : BaseCommand
	{
		[Inject] protected ICoroutineRunner _coroutineRunner;

		protected Coroutine StartCoroutine(IEnumerator routine)
		{
			return _coroutineRunner.StartRoutine(routine);
		}

		protected static T FindObjectOfType<T>() where T : Object
		{
			return Object.FindObjectOfType<T>();
		}
	}
}
