/*
 * Sets up the gameplay scope: a context that builds the gameplay controllers and binds gameplay
 * signals, models, a node set pool and engine holders into its injector. The base class drives the
 * work through two overrides. CreateControllers supplies the controller instances, and MapBindings
 * registers the objects that controllers and other code can pull from the injector. MapBindings
 * runs the base bindings before its own, and each gameplay binding is an instance built at that
 * moment.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class GameplayContext : BaseControllerContext
	{
		/// <summary>
		/// The parent defaults to null, so the context can be created without one. Both arguments
		/// go unchanged to the base constructor, and nothing else happens here.
		/// </summary>
		public GameplayContext(ContextView view, Context parent = null) : base(view, parent)
		{
		}

		/// <summary>
		/// Builds a new list with new controllers on each call, so no controller object is shared
		/// between calls. There is one entry per gameplay feature, from bouncers and bubbles to UI,
		/// scrolling and physics culling, so a new feature controller needs an entry here.
		/// </summary>
		protected override List<BaseController> CreateControllers()
		{
			return new List<BaseController>
			{
				new AntiGravityAddOnController(),
				new BreakableBouncerController(),
				new BubblesController(),
				new CannonController(),
				new CauldronController(),
				new CollisionController(),
				new ColorPortalController(),
				new CompanionController(),
				new FireObjectiveController(),
				new IronMagnetController(),
				new GameplayUIController(),
				new GatheredResourcesController(),
				new GeyserController(),
				new LevelBottomSensorController(),
				new LevelScrollController(),
				new MiniCannonController(),
				new ObjectiveController(),
				new ObjectiveBalloonController(),
				new PigeonHouseController(),
				new PowerUpsController(),
				new PhysicsCullingController(),
				new ReactiveBouncerController(),
				new ShardsController(),
				new SimpleBouncerController(),
				new SlidingBouncerController(),
				new SpikesController(),
				new StickyBubbleController(),
				new StringBouncerController(),
				new TimeoutableController(),
				new TurbineController(),
				new WindZoneController(),
				new SpikyBubbleController()
			};
		}

		protected override void MapBindings()
		{
			// Base bindings are registered first, so anything the base class binds is already in
			// place before the gameplay types below are added.
			base.MapBindings();
			// Each Bind pairs a type with an instance constructed right here, so these signals and
			// models exist once bindings are mapped, not when first requested.
			injector.Bind<GameplaySignals>(new GameplaySignals());
			injector.Bind<GameplayUISignals>(new GameplayUISignals());
			injector.Bind<BubbleColorModel>(new BubbleColorModel());
			injector.Bind<CannonModel>(new CannonModel());
			injector.Bind<CompanionModel>(new CompanionModel());
			injector.Bind<ColorSequencerModel>(new ColorSequencerModel());
			injector.Bind<FireObjectiveModel>(new FireObjectiveModel());
			injector.Bind<GameplayStateModel>(new GameplayStateModel());
			injector.Bind<GameplayTutorialsModel>(new GameplayTutorialsModel());
			injector.Bind<GameStatisticsModel>(new GameStatisticsModel());
			injector.Bind<GatheredResourcesModel>(new GatheredResourcesModel());
			injector.Bind<GeyserModel>(new GeyserModel());
			injector.Bind<GolemBubbleModel>(new GolemBubbleModel());
			injector.Bind<GoodShotsEffectsModel>(new GoodShotsEffectsModel());
			injector.Bind<IronMagnetModel>(new IronMagnetModel());
			injector.Bind<LevelModel>(new LevelModel());
			injector.Bind<LevelScrollModel>(new LevelScrollModel());
			injector.Bind<LogicModel>(new LogicModel());
			injector.Bind<MiniCannonModel>(new MiniCannonModel());
			injector.Bind<ModalDialogModel>(new ModalDialogModel());
			injector.Bind<ObjectiveBalloonModel>(new ObjectiveBalloonModel());
			injector.Bind<ObjectivesModel>(new ObjectivesModel());
			injector.Bind<PauseModel>(new PauseModel());
			injector.Bind<PhysicsCullingModel>(new PhysicsCullingModel());
			injector.Bind<PigeonHouseModel>(new PigeonHouseModel());
			injector.Bind<PixiesModel>(new PixiesModel());
			injector.Bind<PowerUpsModel>(new PowerUpsModel());
			injector.Bind<ScoreModel>(new ScoreModel());
			injector.Bind<ShardsModel>(new ShardsModel());
			// Fully qualified so the binding names the gameplay StateModel rather than
			// a same-named type reachable through the imported namespaces.
			injector.Bind<fenlevio.gameplay.StateModel>(new fenlevio.gameplay.StateModel());
			injector.Bind<SwitchingHingeModel>(new SwitchingHingeModel());
			injector.Bind<RotatingHingeModel>(new RotatingHingeModel());
			injector.Bind<TimedRewardsGameplaySnapshotModel>(new TimedRewardsGameplaySnapshotModel());
			injector.Bind<QuestGameplayModel>(new QuestGameplayModel());
			injector.Bind<SpikyBubbleModel>(new SpikyBubbleModel());
			// The pool and the two holders are bound exactly like the models, so code resolving
			// them through this injector receives these instances.
			injector.Bind<GridNodeHashSetPool>(new GridNodeHashSetPool());
			injector.Bind<AuxEnginesHolder>(new AuxEnginesHolder());
			// The holder is bound with every engine field still unset, because this context
			// assigns none of them.
			injector.Bind<GameplayEngines>(new GameplayEngines());
		}
	}
}
