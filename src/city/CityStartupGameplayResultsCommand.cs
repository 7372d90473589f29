/*
 * Handles the city's reaction to a finished gameplay session, run as a coroutine through
 * ExecuteAsync. Results from a TreasureHunt or Survival event whose content is available take one
 * path: the map focuses on the last unlocked main-branch level, the event overview is shown, and
 * ShouldInterruptRegularStartupSequence is set. Any other results take the regular path: input is
 * locked, the results are shown on the map, the view focuses on the next level or building, and
 * input is unlocked again. Callers read the flag once the coroutine has finished.
 */
using System.Collections;
using UnityEngine;

using fenlevio.application;
using fenlevio.foundation;
using static fenlevio.application.TimedEventConstants;

namespace fenlevio.city
{
	public class CityStartupGameplayResultsCommand : BaseAsyncCommand
	{
		[Inject] protected IBlockInputEngine _blockInputEngine;
		[Inject] protected CityModel _cityModel;
		[Inject] protected ITimedEventsService _timedEventsService;
		[Inject] protected TimedEventsContentModel _timedEventsContentModel;

		/// <summary>
		/// Stays false unless the timed-event branch runs to the end, including when that branch
		/// exits early because no event was found.
		/// </summary>
		public bool ShouldInterruptRegularStartupSequence { get; private set; }

		public Coroutine ExecuteAsync(GameplayResultsParameters gameplayResultsParameters)
		{
			return StartCoroutine(Run(gameplayResultsParameters));
		}

		private IEnumerator Run(GameplayResultsParameters gameplayResultsParameters)
		{
			// Null parameters fail this check, so they fall through to the regular path.
			if (gameplayResultsParameters != null
				&& (gameplayResultsParameters.startParameters.IsPartOfTimedEventType(Type.TreasureHunt)
					|| gameplayResultsParameters.startParameters.IsPartOfTimedEventType(Type.Survival))
				&& _timedEventsContentModel.IsContentAvailable(
					gameplayResultsParameters.startParameters.timedEvent.Type,
					gameplayResultsParameters.startParameters.timedEvent.config.contentId)
			)
			{
				var timedEventUuid = gameplayResultsParameters.startParameters.timedEvent.id;
				var timedEvent = _timedEventsService.GetTimedEvent(timedEventUuid);

				// When the service does not find the event, the coroutine ends here with no
				// results shown, no input lock taken and the flag left false.
				if (timedEvent == null)
				{
					SBDebug.LogError("Cannot show results for event " + timedEventUuid);
					yield break;
				}

				yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(_cityModel.GetLastUnlockedMainBranchLevelPath());
				yield return _commandFactory.Get<ShowTimedEventOverviewCommand>().ExecuteAsync(timedEvent, gameplayResultsParameters.isObjectiveComplete);

				ShouldInterruptRegularStartupSequence = true;
				yield break;
			}

			// The same token has to be handed back to UnlockInput at the end to release the lock.
			BlockInputToken blockToken = _blockInputEngine.LockInput("CityStartupGameplayResultsCommand");

			_commandFactory.Get<HideRecentUnlockCommand>().Execute(gameplayResultsParameters);
			yield return _commandFactory.Get<ShowGameplayResultsInMapCommand>().ExecuteAsync(gameplayResultsParameters);
			yield return _commandFactory.Get<FocusOnNextLevelOrBuildingCommand>().ExecuteAsync(gameplayResultsParameters);

			_commandFactory.Get<UnlockResourceAchievementsCommand>().Execute();

			_blockInputEngine.UnlockInput(blockToken);
		}
	}
}
