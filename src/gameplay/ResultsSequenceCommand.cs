using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// The end of a level: a won level shows the results screen until the player claims, then
	/// gameplay is left for the city, which plays the results (rewards, builders) there. A lost
	/// level goes straight back to the city.
	/// </summary>
	public class ResultsSequenceCommand : BaseAsyncCommand
	{
		[Inject] protected TimedRewardsGameplaySnapshotModel _timedRewardsGameplaySnapshotModel;

		public Coroutine ExecuteAsync(GameplayResultsParameters gameplayResultsParameters)
		{
			return StartCoroutine(Run(gameplayResultsParameters));
		}

		private IEnumerator Run(GameplayResultsParameters gameplayResultsParameters)
		{
			if (gameplayResultsParameters.isObjectiveComplete)
			{
				yield return _commandFactory.Get<ShowModalDialogCommand<GameplayResultsRoot>>()
					.ExecuteAsync((root) =>
					{
						root.Configure(gameplayResultsParameters, _timedRewardsGameplaySnapshotModel);
					});
			}

			_commandFactory.Get<LeaveGameplayCommand>().Execute(LeaveGameplayCommand.Action.GoToCity, gameplayResultsParameters);
		}
	}
}
