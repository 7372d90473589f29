/*
 * Builds the gameplay child context when the bootstrap wakes. It creates a GameplayContext under
 * the parent context and registers the coroutine runner, each engine field and one shared
 * GameplayNoAllocCommands instance with that context's injector. It then starts the context. Only
 * after that does it initialise the commands and inject and post-construct the gameplay root, so
 * the root is wired after every binding exists. Engines are bound under their interfaces, so
 * consumers resolve the interface rather than the concrete component.
 */
using UnityEngine;
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.gameplay {
	public class GameplayContextBootstrap : ChildContextBootstrap {

        /// <summary>
        /// Receives injection and then OnPostConstruct at the very end of OnAwake, after all
        /// bindings are in place.
        /// </summary>
        public GameplayRoot gameplayRoot;

	    /// <summary>
	    /// Bound as ICoroutineRunner directly on the injector, bypassing the
	    /// IInjectable-constrained Bind helper.
	    /// </summary>
	    public CoroutineRunner coroutineRunner;
	    
	    [Header("Engines")]
	    // engines
        public GameplayInputEngine gameplayInputEngine;
        public GameplayCameraEngine gameplayCameraEngine;
	    public BlockInputEngine blockInputEngine;
        public BombRushButtonEngine bombRushButtonEngine;
        public BubblesEngine bubblesEngine;
	    public OnScreenSensorEngine onScreenSensorEngine;
        public CameraShakeEngine cameraShakeEngine;
        public CannonEngine cannonEngine;
        public CauldronsEngine cauldronsEngine;
        public GoodShotsEffectsEngine goodShotsEffectsEngine;
	    public CompanionEngine companionEngine;
        public FireballCannonEngine fireballCannonEngine;
        public FireballProjectileEngine fireballProjectileEngine;
        public GridNodeEngine gridNodeEngine;
	    public HingesEngine hingesEngine;
        public LevelBackgroundEngine levelBackgroundEngine;
        public LevelBottomSensorEngine levelBottomSensorEngine;
        public LevelScrollEngine levelScrollEngine;
        public PowerUpsEngine powerUpsEngine;
        public ScoreEffectsEngine scoreEffectsEngine;
        public ShardsEngine shardsEngine;
        public TapTargetOverlayEngine tapTargetOverlayEngine;
		public UpdateEngine updateEngine;

		/// <summary>
		/// Assigned from the new context in OnAwake; BindEngines and Bind dereference it, so they
		/// must run after that assignment.
		/// </summary>
		private Injector _injector;

        protected override void OnAwake (Context parent) {

            // The context is built from this bootstrap and the parent, then stored in the
            // inherited context field before anything is bound.
            GameplayContext gameplayContext = new GameplayContext(this, parent);

            context = gameplayContext;

            _injector = gameplayContext.injector;
			_injector.Bind<ICoroutineRunner>(coroutineRunner);

			BindEngines();

			// A single commands instance is created and bound here, so everything injected from
			// this context gets the same one.
			var gameplayNoAllocCommands = new GameplayNoAllocCommands();
			_injector.Bind<GameplayNoAllocCommands>(gameplayNoAllocCommands);
			
            gameplayContext.Start();
			
			// Init runs after gameplayContext.Start(), so moving it above Start changes what state
			// the commands see when they initialise.
			gameplayNoAllocCommands.Init (_injector);
			
			// The root is injected last, so the engines, coroutine runner and commands bound above
			// all exist when its fields are resolved.
			_injector.Inject (gameplayRoot);

			gameplayRoot.OnPostConstruct();

        }

		/// <summary>
		/// Each of the engine fields is bound under its own interface; a field left unassigned is
		/// handed to the injector as null.
		/// </summary>
		private void BindEngines() {
            Bind<IGameplayInputEngine>(gameplayInputEngine);
            Bind<IGameplayCameraEngine>(gameplayCameraEngine);
            Bind<IBlockInputEngine>(blockInputEngine);
            Bind<IBombRushButtonEngine>(bombRushButtonEngine);
            Bind<IBubblesEngine>(bubblesEngine);
            Bind<IOnScreenSensorEngine>(onScreenSensorEngine);
            Bind<ICameraShakeEngine>(cameraShakeEngine);
            Bind<ICannonEngine>(cannonEngine);
            Bind<ICauldronsEngine>(cauldronsEngine);
            Bind<IGoodShotsEffectsEngine>(goodShotsEffectsEngine);
            Bind<ICompanionEngine>(companionEngine);
            Bind<IFireballCannonEngine>(fireballCannonEngine);
            Bind<IFireballProjectileEngine>(fireballProjectileEngine);
            Bind<IGridNodeEngine>(gridNodeEngine);
            Bind<IHingesEngine>(hingesEngine);
            Bind<ILevelBackgroundEngine>(levelBackgroundEngine);
            Bind<ILevelBottomSensorEngine>(levelBottomSensorEngine);
            Bind<ILevelScrollEngine>(levelScrollEngine);
            Bind<IPowerUpsEngine>(powerUpsEngine);
            Bind<IScoreEffectsEngine>(scoreEffectsEngine);
            Bind<IShardsEngine>(shardsEngine);
            Bind<ITapTargetOverlayEngine>(tapTargetOverlayEngine);
            Bind<IUpdateEngine>(updateEngine);
		}
		
		/// <summary>
		/// The IInjectable constraint makes the compiler reject any engine interface that does not
		/// extend IInjectable; otherwise it just forwards to the injector.
		/// </summary>
		void Bind<T> (T obj) where T : IInjectable {
			_injector.Bind<T>(obj);
		}

	}

}
