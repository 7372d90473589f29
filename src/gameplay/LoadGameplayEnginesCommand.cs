/*
 * Loads, one at a time, the gameplay engines a level needs, based on what its deserialized config
 * contains. Each engine lives in its own scene named after its type. That scene is loaded
 * additively, the engine is found, attached to the HexGrid at its local origin and handed to a
 * callback that stores it, and the scene is unloaded. Loads are yielded in sequence, so the listed
 * order is the load order, and the loaded signal is dispatched only after the last one. A HexGrid
 * must already exist in a loaded scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class LoadGameplayEnginesCommand : BaseAsyncCommand
	{
		[Inject]
		protected GameplayEngines _gameplayEngines;

		[Inject]
		protected GameplaySignals _gameplaySignals;

		[Inject]
		protected FeatureFlags _featureFlags;

		[Inject]
		protected IBubblesEngine _bubblesEngine;

		/// <summary>
		/// Found once per Run and given to every engine loaded in that run.
		/// </summary>
		private HexGrid _hexGrid;

		/// <summary>
		/// The caller yields the returned coroutine to wait until all engines are loaded and the
		/// signal has fired.
		/// </summary>
		public Coroutine ExecuteAsync(ILevelConfigByteDeserializer levelConfig)
		{
			return StartCoroutine(Run(levelConfig));
		}

		private IEnumerator Run(ILevelConfigByteDeserializer levelConfig)
		{
			_hexGrid = FindObjectOfType<HexGrid>();
			// Fails before anything loads, since every engine is parented to the grid.
			if (!_hexGrid) { throw new UnityException("Unable to find HexGrid to place the engine."); }

			// The hinges should always be the FIRST engine loaded.
			bool hasHelicopterHinges = levelConfig.HasHelicopters();
			if (hasHelicopterHinges)
			{
				yield return LoadEngine<HelicopterHingesEngine>((e) => { _gameplayEngines.helicopterHingesEngine = e; });
			}

			// Load the objective related engine (only one per level).
			var objectiveType = levelConfig.GetLevelConfigProperties().objectiveType;
			// Mini cannons also pull in the iron bubble and sticky bubble engines below, so this
			// is computed once.
			bool hasMiniCannons = levelConfig.CountElementsOfType<MiniCannonConfig>() > 0;

			// The objective type is a single value, so at most one of these four engines loads;
			// any other objective type loads none here.
			if (objectiveType == ObjectiveType.Fire)
			{
				yield return LoadEngine<FireObjectiveEngine>((e) => { _gameplayEngines.fireObjectiveEngine = e; });
			}
			if (objectiveType == ObjectiveType.Collectibles)
			{
				yield return LoadEngine<ObjectiveCollectibleEngine>((e) => { _gameplayEngines.objectiveCollectibleEngine = e; });
			}
			if (objectiveType == ObjectiveType.Balloon)
			{
				yield return LoadEngine<ObjectiveBalloonEngine>((e) => { _gameplayEngines.objectiveBalloonEngine = e; });
			}
			if (objectiveType == ObjectiveType.PigeonHouse)
			{
				yield return LoadEngine<PigeonHouseEngine>((e) => { _gameplayEngines.pigeonHouseEngine = e; });
			}

			// Load Bouncers-related engines. (There can be more bouncer engines per level).
			if (levelConfig.CountElementsOfType<SimpleBouncerConfig>() > 0)
			{
				yield return LoadEngine<SimpleBouncersEngine>((e) => { _gameplayEngines.simpleBouncersEngine = e; });
			}
			if (levelConfig.CountElementsOfType<StringBouncerConfig>() > 0)
			{
				yield return LoadEngine<StringBouncersEngine>((e) => { _gameplayEngines.stringBouncersEngine = e; });
			}
			if (levelConfig.CountElementsOfType<SlidingBouncerConfig>() > 0)
			{
				yield return LoadEngine<SlidingBouncersEngine>((e) => { _gameplayEngines.slidingBouncersEngine = e; });
			}
			if (levelConfig.CountElementsOfType<BreakableBouncerConfig>() > 0)
			{
				yield return LoadEngine<BreakableBouncersEngine>((e) => { _gameplayEngines.breakableBouncersEngine = e; });
			}
			if (levelConfig.HasReactiveBouncers())
			{
				yield return LoadEngine<ReactiveBouncersEngine>((e) => { _gameplayEngines.reactiveBouncersEngine = e; });
			}

			// Load Story-related engines.
			if (levelConfig.CountElementsOfType<GameplayStoryElementConfig>() > 0)
			{
				yield return LoadEngine<GameplayStoryElementEngine>((e) => { _gameplayEngines.gameplayStoryElementEngine = e; });
			}

			if (levelConfig.CountElementsOfType<IronBubbleConfig>() > 0 || hasMiniCannons)
			{
				yield return LoadEngine<IronBubbleEngine>((e) => { _gameplayEngines.ironBubbleEngine = e; });
			}
			if (levelConfig.CountElementsOfType<IronMagnetConfig>() > 0)
			{
				yield return LoadEngine<IronMagnetEngine>((e) => { _gameplayEngines.ironMagnetEngine = e; });
			}
			if (levelConfig.CountElementsOfType<LiftingBalloonConfig>() > 0)
			{
				yield return LoadEngine<LiftingBalloonEngine>((e) => { _gameplayEngines.liftingBalloonEngine = e; });
			}
			if (hasMiniCannons)
			{
				yield return LoadEngine<MiniCannonEngine>((e) => { _gameplayEngines.miniCannonEngine = e; });
			}
			// Pixies load either when the level sets a positive pixie multiplier or when it places
			// pixie elements.
			if (levelConfig.GetLevelConfigProperties().pixiesMultiplier > 0f || levelConfig.CountElementsOfType<PixieConfig>() > 0)
			{
				yield return LoadEngine<PixiesEngine>((e) => { _gameplayEngines.pixiesEngine = e; });
			}
			if (levelConfig.CountElementsOfType<RopeConfig>() > 0)
			{
				yield return LoadEngine<RopesEngine>((e) => { _gameplayEngines.ropesEngine = e; });
			}
			if (levelConfig.CountElementsOfType<SlidingHingeAnchorConfig>() > 0)
			{
				yield return LoadEngine<SlidingHingeEngine>((e) => { _gameplayEngines.slidingHingeEngine = e; });
			}

			// Pigeon house elements also need the shelled bubble engine.
			if (levelConfig.CountElementsOfType<ShelledBubbleConfig>() > 0 || levelConfig.CountElementsOfType<PigeonHouseConfig>() > 0)
			{
				yield return LoadEngine<ShelledBubbleEngine>((e) => { _gameplayEngines.shelledBubbleEngine = e; });
			}
			if (levelConfig.CountElementsOfType<SpikesConfig>() > 0)
			{
				yield return LoadEngine<SpikesEngine>((e) => { _gameplayEngines.spikesEngine = e; });
			}
			if (levelConfig.CountElementsOfType<SpringConfig>() > 0)
			{
				yield return LoadEngine<SpringEngine>((e) => { _gameplayEngines.springEngine = e; });
			}
			if (levelConfig.CountElementsOfType<StickyBubbleConfig>() > 0 || hasMiniCannons)
			{
				yield return LoadEngine<StickyBubbleEngine>((e) => { _gameplayEngines.stickyBubbleEngine = e; });
			}
			if (levelConfig.CountElementsOfType<SwitchingHingeConfig>() > 0)
			{
				yield return LoadEngine<SwitchingHingeEngine>((e) => { _gameplayEngines.switchingHingeEngine = e; });
			}
			if (levelConfig.CountElementsOfType<TurbineConfig>() > 0)
			{
				yield return LoadEngine<TurbineEngine>((e) => { _gameplayEngines.turbineEngine = e; });
			}
			if (levelConfig.CountElementsOfType<WindZoneConfig>() > 0)
			{
				yield return LoadEngine<WindZoneEngine>((e) => { _gameplayEngines.windZoneEngine = e; });
			}

			if (levelConfig.CountElementsOfType<ColorPortalConfig>() > 0)
			{
				yield return LoadEngine<ColorPortalEngine>((e) => { _gameplayEngines.colorPortalEngine = e; });
			}

			if (levelConfig.CountElementsOfType<ColorSequencerConfig>() > 0)
			{
				// Unlike the others, this engine is stored on the bubbles engine rather than on
				// the engines registry.
				yield return LoadEngine<ColorSequencerSubEngine>((e) => { _bubblesEngine.ColorSequencerSubEngine = e; });
			}

			if (levelConfig.CountElementsOfType<AntiGravityAddOnConfig>() > 0)
			{
				yield return LoadEngine<AntiGravityAddOnEngine>((e) => { _gameplayEngines.AntiGravityAddOnEngine = e; });
			}

			if (levelConfig.CountElementsOfType<GolemBubbleConfig>() > 0)
			{
				yield return LoadEngine<GolemBubbleEngine>((e) => { _gameplayEngines.golemBubbleEngine = e; });
			}

			if (levelConfig.CountElementsOfType<FlyingBubbleConfig>() > 0)
			{
				yield return LoadEngine<FlyingBubbleEngine>((e) => { _gameplayEngines.flyingBubbleEngine = e; });
			}

			if (levelConfig.CountElementsOfType<GeyserConfig>() > 0)
			{
				yield return LoadEngine<GeyserEngine>((e) => { _gameplayEngines.geyserEngine = e; });
			}

			if (levelConfig.CountElementsOfType<RotatingHingeConfig>() > 0)
			{
				yield return LoadEngine<RotatingHingeEngine>((e) => { _gameplayEngines.rotatingHingeEngine = e; });
				// Runs only after the hinge engine has loaded and been stored.
				yield return _commandFactory.Get<LoadRotatingHingeCharacterCommand>().ExecuteAsync();
			}

			if (levelConfig.CountElementsOfType<SpikyBubbleConfig>() > 0)
			{
				yield return LoadEngine<SpikyBubbleEngine>((e) => { _gameplayEngines.spikyBubbleEngine = e; });
			}

			// Fires only after every load above has finished, so the stored engines are ready when
			// listeners run.
			_gameplaySignals.gameplayEnginesLoadedSignal.Dispatch();
		}

		/// <summary>
		/// Returns the coroutine so Run can yield on a single engine load.
		/// </summary>
		private Coroutine LoadEngine<TEngine>(Action<TEngine> afterLoadCallback) where TEngine : BaseHexGridEngine
		{
			return StartCoroutine(LoadEngineRoutine(afterLoadCallback));
		}

		private IEnumerator LoadEngineRoutine<TEngine>(Action<TEngine> afterLoadCallback) where TEngine : BaseHexGridEngine
		{
			// The scene name must equal the engine class name, for example a scene named
			// SpikesEngine for SpikesEngine.
			var sceneName = typeof(TEngine).Name;
			yield return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
			// Searches all loaded scenes for the first active object of this type.
			TEngine engine = FindObjectOfType<TEngine>();
			if (engine != null)
			{
				engine.SetHexGrid(_hexGrid);
				// Passing false keeps local values, and the next line puts the engine at the
				// grid's origin; reparenting also moves the object into the grid's scene, so
				// unloading the engine scene below does not destroy it.
				engine.transform.SetParent(_hexGrid.transform, false);
				engine.transform.localPosition = Vector3.zero;

				// Called only on success; when no engine is found, the method throws before the
				// unload is reached.
				afterLoadCallback(engine);
			}
			else
			{
				throw new UnityException(string.Format("Unable to extract Engine ({0}) from EngineScene.", typeof(TEngine).Name));
			}

			// Unloading happens after the callback, once the engine has already been moved out of
			// this scene.
			yield return SceneManager.UnloadSceneAsync(sceneName);
		}
	}
}
