/*
 * Serves as the scene entry point: it gets a gameplay startup command from the factory and returns
 * the coroutine that runs it with the start parameters and performance tracker.
 */
using JetBrains.Annotations;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class GameplayRoot : SceneRoot
	{
		[Inject] protected CommandFactory _commandFactory;

		[UsedImplicitly]
		public Coroutine Startup(GameplayStartParameters data, TrackPerformanceCommand trackPerformanceCommand)
		{
			var gameplayStartupCommand = _commandFactory.Get<GameplayStartupCommand>();
			
			return gameplayStartupCommand.ExecuteAsync(data, trackPerformanceCommand);
		}
	}
}
