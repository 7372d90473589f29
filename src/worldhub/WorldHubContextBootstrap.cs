/*
 * Builds the world hub context under a parent context and binds the coroutine runner and both
 * engines. It then starts the context, injects into the hub root, and runs the root's
 * post-construct step by hand.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.worldhub
{
	using UnityEngine;

	public class WorldHubContextBootstrap : ChildContextBootstrap
	{
		public CoroutineRunner coroutineRunner;

		public WorldHubRoot worldHubRoot;
		public BlockInputEngine blockInputEngine;

		[Header("Engines")]
		public WorldHubEngine worldHubEngine;

		private Injector _injector;

		protected override void OnAwake(Context parent)
		{
			var worldHubContext = new WorldHubContext(this, parent);
			context = worldHubContext;

			_injector = worldHubContext.injector;
			_injector.Bind<ICoroutineRunner>(coroutineRunner);
			BindEngines();

			context.Start();

			// Every binding is registered before this injection, so the root's fields can resolve
			// to the bound runner and engines.
			_injector.Inject(worldHubRoot);
			// Don't let SceneRoot do its magic as it assumes rootclass to be the first component in this GameObject
			worldHubRoot.OnPostConstruct();
		}

		private void BindEngines()
		{
			_injector.Bind<IWorldHubEngine>(worldHubEngine);
			_injector.Bind<IBlockInputEngine>(blockInputEngine);
		}
	}
}
