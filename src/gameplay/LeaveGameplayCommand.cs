/*
 * Ends the current round. It applies the round's results to two other commands, prepares gameplay
 * for reuse and stops every routine on the coroutine runner. It then dispatches a signal that
 * loads either the city or the same level again.
 */
using UnityEngine;
using fenlevio.foundation;
using fenlevio.application;
namespace fenlevio.gameplay
{
	public class LeaveGameplayCommand : BaseCommand
	{
		public enum Action
		{
			GoToCity,
			Restart,
		}

		[Inject] protected application.ApplicationSignals _applicationSignals;
		[Inject] protected ICoroutineRunner _coroutineRunner;
		[Inject] protected application.IDateTimeService _dateTimeService;

		public void Execute(Action action, application.GameplayResultsParameters gameplayResultsParameters)
		{
			SBDebug.AddBreadcrumb("Leave Gameplay: " + action);
			_commandFactory.Get<ApplyGameplayResultToCoffeeRushCommand>().Execute(gameplayResultsParameters);
			_commandFactory.Get<ApplyGameplayResultToQuestCommand>().Execute(gameplayResultsParameters);

			// Cleanup and stopping the routines happen before the load signal is dispatched, so
			// the next load starts after this round's routines have ended.
			_commandFactory.Get<OnLeaveGameplayPrepareForReuseCommand>().Execute();
			_coroutineRunner.StopAllRoutines();

			switch (action)
			{
				case Action.GoToCity:
					_applicationSignals.loadCitySignal.Dispatch(gameplayResultsParameters);
					break;
				case Action.Restart:
					var gameplayStartParameters = gameplayResultsParameters.startParameters;
					// On restart, a competition event that is no longer active at local time is
					// dropped, and score display is turned back on, so the replay runs as a plain
					// level.
					if (gameplayStartParameters.IsPartOfTimedEventType(application.TimedEventConstants.Type.Competition) && !gameplayStartParameters.timedEvent.IsActive(_dateTimeService.Now(application.DateTimeType.Local)))
					{
						gameplayStartParameters.timedEvent = null;
						gameplayStartParameters.suppressScoreDisplay = false;
					}
					_applicationSignals.loadGameplaySignal.Dispatch(gameplayStartParameters);
					break;
				default:
					// Any value outside the two defined actions throws.
					throw new UnityException("Unknown action: " + action);
			}
		}

	}
}
