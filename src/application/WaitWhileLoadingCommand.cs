/*
 * Starts a coroutine that polls a progress callback once per frame. It finishes when the callback
 * reports 1 or more, or when the timeout, measured in unscaled real time, has passed.
 */
using System.Collections;
using UnityEngine;

namespace fenlevio.application
{
	public class WaitWhileLoadingCommand 
		: foundation.BaseAsyncCommand
	{
		public delegate float OperationProgressDelegate();

		public WaitWhileLoadingCommand() { }

		public Coroutine ExecuteAsync(
			float 						timeout,
			string  					message,
			OperationProgressDelegate	progressDelegate
		) {
			return StartCoroutine(
				Run( timeout, message, progressDelegate )
			);
		}

		IEnumerator Run(
			float 						timeout,
			string  					message,
			OperationProgressDelegate	progressDelegate
		) {

			// realtimeSinceStartup ignores Time.timeScale, so the wait still times out while the
			// game is paused; with a timeout of zero or less the callback is read only once.
			float startTime = Time.realtimeSinceStartup;
			float progress  = progressDelegate();

			while ( ( progress < 1.0f ) && ( Time.realtimeSinceStartup < startTime + timeout ) ) {
				yield return null;
				progress = progressDelegate();
			}
		}

	}
}
