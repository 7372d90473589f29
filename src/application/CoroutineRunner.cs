using System.Collections;
using UnityEngine;

namespace fenlevio.application
{
	/// <summary>
	/// Scene object that runs coroutines for code that is not a MonoBehaviour (commands, services).
	/// </summary>
	public class CoroutineRunner : MonoBehaviour, ICoroutineRunner
	{
		public Coroutine StartRoutine(IEnumerator coroutine)
		{
			return StartCoroutine(coroutine);
		}

		public void StopRoutine(Coroutine coroutine)
		{
			if (coroutine != null)
			{
				StopCoroutine(coroutine);
			}
		}

		public void StopAllRoutines()
		{
			StopAllCoroutines();
		}
	}
}
