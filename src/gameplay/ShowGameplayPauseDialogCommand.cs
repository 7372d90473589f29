/*
 * Async command that opens the pause dialog. It pauses gameplay for the Player reason, refreshes
 * video ads when out of lives, and shows the modal configured from the level and objectives
 * models. It then waits for the modal's result. Continue removes the Player pause. Quit and
 * Restart compile the round results, track the round as ended and hand off to LeaveGameplayCommand
 * without removing the pause.
 */
using System;
using System.Collections;
using UnityEngine;
using fenlevio.foundation;
namespace fenlevio.gameplay
{
	public class ShowGameplayPauseDialogCommand : AsyncCommand
	{
		[Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
		[Inject] protected PauseModel _pauseModel;
		[Inject] protected LevelModel _levelModel;
		[Inject] protected ObjectivesModel _objectivesModel;

		protected override IEnumerator Run()
		{
			// A second request while the player pause is current exits at once, so a second dialog
			// is never opened on top.
			if (_pauseModel.CurrentPauseReason == PauseReason.Player)
			{
				// We're already paused!
				yield break;
			}
			_gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.Player);
			_commandFactory.Get<application.RefreshVideoAdsIfOutOfLivesCommand>().Execute();
			var pauseModalCommand = _commandFactory.Get<application.ShowModalDialogCommand<GameplayPauseDialogRoot, GameplayPauseDialogRoot.UserAction>>();
			// Configure runs through the callback, using the level's parameters and the current
			// objective type and goal.
			yield return pauseModalCommand.ExecuteAsync(root => root.Configure(_levelModel.gameplayParameters, _objectivesModel.objectiveType, _objectivesModel.goal));
			var userAction = pauseModalCommand.UserAction;
			if (userAction == GameplayPauseDialogRoot.UserAction.Continue)
			{
				_gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.Player);
			}
			else
			{
				// Results are compiled only for Quit or Restart, since both of them end the round.
				var resultsParameters = _commandFactory.Get<CompileGameplayResultsCommand>().Execute();
				TrackQuitOrCancel(resultsParameters);

				if (userAction == GameplayPauseDialogRoot.UserAction.Quit)
				{
					_commandFactory.Get<LeaveGameplayCommand>().Execute(LeaveGameplayCommand.Action.GoToCity, resultsParameters);
				}
				else if (userAction == GameplayPauseDialogRoot.UserAction.Restart)
				{
					_commandFactory.Get<LeaveGameplayCommand>().Execute(LeaveGameplayCommand.Action.Restart, resultsParameters);
				}
				else
				{
					// Reached only by a result that is not one of the three dialog actions.
					throw new UnityException("Unknown action: " + userAction);
				}
			}
		}

		private void TrackQuitOrCancel(application.GameplayResultsParameters resultsParameters)
		{
			_gameplayNoAllocCommands.TrackEndRoundCommand.Execute(resultsParameters, true);
		}

	}
}
