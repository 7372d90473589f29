/*
 * Command with an injected coroutine runner, application signals and objectives model, plus fields
 * for a timeout coroutine and a level test result.
 */
using System.Diagnostics;
using UnityEngine;
using fenlevio;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay;


namespace fenlevio.autotest
{
	public class AutoTestCurrentLevelCommand : BaseCommand
	{

		[Inject] protected ICoroutineRunner _coroutineRunner;
		[Inject] protected ApplicationSignals _applicationSignals;
		[Inject] protected ObjectivesModel _objectiveModel;

		private Coroutine _timeoutRoutine;
		private AutoTestLevelResult _result;

		/// <summary>
		/// Calls to this method are omitted unless SPIRIT_BUBBLES_CI is defined.
		/// </summary>
		[Conditional("SPIRIT_BUBBLES_CI")]
		public void CI_Execute(string levelName, string autoTestProgram)
		{
		}
	}
}
