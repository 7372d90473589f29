using System;
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
	/// <summary>
	/// Sets the server time once per run; later runs of the command leave it as it is. The
	/// game's backend is not part of this build: its clock is taken to be this machine's UTC clock
	/// at the moment the command runs, and the date-time service carries it forward on its
	/// monotonic clock.
	/// </summary>
	public class InitServerTimeCommand : BaseAsyncCommand
	{
		[Inject]
		protected IDateTimeService _dateTimeService;

		public Coroutine ExecuteAsync()
		{
			return StartCoroutine(Run());
		}

		private IEnumerator Run()
		{
			if (_dateTimeService.IsServerTimeInitialized())
			{
				yield break;
			}
			// Waits one frame, as an answer from a server would, so the launch chain goes on
			// meanwhile.
			yield return null;
			if (!_dateTimeService.IsServerTimeInitialized())
			{
				_dateTimeService.SetServerTime(DateTime.UtcNow);
			}
		}
	}
}
