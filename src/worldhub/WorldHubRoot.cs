/*
 * Scene root for the world hub. Startup runs a WorldHubStartupCommand from the injected command
 * factory asynchronously and returns its coroutine.
 */
using fenlevio.application;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.worldhub
{
	public class WorldHubRoot : SceneRoot
	{
		public Camera uiCamera;
		public WorldHubCityBadgesPanel badgesPanel;
		[Inject] protected CommandFactory _commandFactory;

		public Coroutine Startup(WorldHubStartParameter worldHubStartParameters, TrackPerformanceCommand trackPerformanceCommand)
		{
			return _commandFactory.Get<WorldHubStartupCommand>().ExecuteAsync(worldHubStartParameters, trackPerformanceCommand);
		}
	}
}
