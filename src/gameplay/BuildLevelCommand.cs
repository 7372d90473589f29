/*
 * Builds a complete level from a deserialized level config, between a begin and an end gameplay
 * state change command. It validates the config first, then writes the start parameters, feature
 * overrides, UTC start time and level height into the level model and sets up scrolling. It then
 * gives the level height, the level bottom transform and camera registration to whichever optional
 * engines exist. Next it runs one build command per element type; the ones that take a reference
 * map share the same instance, so later builders can find elements by config id. Grid node
 * connections and culling are set up last.
 */
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class BuildLevelCommand : BaseCommand
    {
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        [Inject]
        protected LevelModel _levelModel;

        [Inject]
        protected ILevelScrollEngine _levelScrollEngine;

        [Inject]
        protected IGameplayCameraEngine _gameplayCameraEngine;

        [Inject]
        protected GameplayEngines _gameplayEngines;

        [Inject]
        protected ILevelBottomSensorEngine _levelBottomSensorEngine;

        [Inject]
        protected FeatureFlags _featureFlags;

        [Inject]
        protected IDateTimeService _dateTimeService;

        public void Execute(GameplayStartParameters gameplayParameters, ILevelConfigByteDeserializer levelConfig)
        {
            _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();

            var levelConfigProperties = levelConfig.GetLevelConfigProperties();
            // Validation runs before any level model field is written.
            levelConfigProperties.ValidateVersion();

            _levelModel.gameplayParameters = gameplayParameters;
            
            _levelModel.levelFeatureOverrides = new LevelFeatureOverrideList(levelConfigProperties.levelFeatureOverrides);

            // The start time is taken in UTC.
            _levelModel.timeStarted = _dateTimeService.Now(DateTimeType.Utc);

            var levelHeight = levelConfigProperties.LevelHeight;
            _levelModel.levelHeight = levelHeight;
            // Setup must run before GetCurrentScreenTopY on the next line, since the screen top is
            // read from the engine once it knows the level height and objective type.
            _levelScrollEngine.Setup(levelHeight, levelConfigProperties.objectiveType);
            // The value passed on is the larger of the level height and the current screen top.
            // For example, a level height of 20 with the screen top at 25 sends 25 to the
            // helicopter hinge and lifting balloon engines, so they never get a height below the
            // visible top.
            var clampedLevelHeight = UnityEngine.Mathf.Max(levelHeight, _levelScrollEngine.GetCurrentScreenTopY());

            // Engines in GameplayEngines may be null, and each is used only when present; missing
            // ones are skipped.
            if (_gameplayEngines.helicopterHingesEngine != null)
                _gameplayEngines.helicopterHingesEngine.SetLevelHeight(clampedLevelHeight);
            if (_gameplayEngines.liftingBalloonEngine != null)
                _gameplayEngines.liftingBalloonEngine.SetLevelHeight(clampedLevelHeight);

            if (_gameplayEngines.windZoneEngine != null)
            {
                _gameplayEngines.windZoneEngine.SetLevelBottomTransform(_levelBottomSensorEngine.GetTransform());
            }

            if (_gameplayEngines.ironBubbleEngine != null)
                _gameplayEngines.ironBubbleEngine.RegisterToGameplayCameraUpdate(_gameplayCameraEngine);
            if (_gameplayEngines.windZoneEngine != null)
                _gameplayEngines.windZoneEngine.RegisterToGameplayCameraUpdate(_gameplayCameraEngine);

            if (_gameplayEngines.colorPortalEngine != null)
            {
                _gameplayEngines.colorPortalEngine.SetLevelBottomTransform(_levelBottomSensorEngine.GetTransform());
            }

            // One mapping is filled and read by the build commands below, so their order matters:
            // a command that looks up an id needs the command that registers it to run first.
            var referenceMap = new LevelElementsReferenceMapping();

            _commandFactory.Get<BuildGridBubblesCommand>().Execute(levelConfig.DeserializeElements<BubbleConfig>(), levelConfigProperties.levelColorGroupProbabilties, referenceMap, gameplayParameters.bubbleColorDifficultyAdjustment);
            _commandFactory.Get<BuildIronBubblesCommand>().Execute(levelConfig.CountElementsOfType<IronBubbleConfig>(), levelConfig.DeserializeElements<IronBubbleConfig>(), referenceMap);
            _commandFactory.Get<BuildIronMagnetsCommand>().Execute(levelConfig.DeserializeElements<IronMagnetConfig>());
            _commandFactory.Get<BuildRotatingHingesCommand>().Execute(levelConfig.DeserializeElements<RotatingHingeConfig>(), referenceMap);
            // Switching hinges need createdGridNodes[referenceId] to exist and to carry
            // BubbleData, or they throw.
            _commandFactory.Get<BuildSwitchingHingesCommand>().Execute(levelConfig.DeserializeElements<SwitchingHingeConfig>(), referenceMap);
            // Sliding bouncers register themselves in createdSlidingBouncers here, before the
            // sliding hinge anchors on the next call receive the map.
            _commandFactory.Get<BuildSlidingBouncersCommand>().Execute(levelConfig.DeserializeElements<SlidingBouncerConfig>(), referenceMap);
            _commandFactory.Get<BuildSlidingHingeAnchorsCommand>().Execute(levelConfig.DeserializeElements<SlidingHingeAnchorConfig>(),
                levelConfig.DeserializeElements<BubbleConfig>(), levelConfig.DeserializeElements<SlidingBouncerConfig>(), referenceMap);
            _commandFactory.Get<BuildPixiesCommand>().Execute(levelConfig.DeserializeElements<BubbleConfig>(), 
                levelConfig.DeserializeElements<PixieConfig>(), levelConfigProperties.pixiesMultiplier, gameplayParameters.pixieBuildPercentOverride, referenceMap);
            _commandFactory.Get<BuildCannonCommand>().Execute(levelConfigProperties, gameplayParameters.shotCountAdjustmentFactor);
            _commandFactory.Get<BuildObjectiveCommand>().Execute(levelConfig, referenceMap);
            // Sticky bubbles add their grid nodes to createdGridNodes and to gridNodeList. Ropes,
            // turbines and springs further down look nodes up in createdGridNodes, so they can
            // attach to sticky bubbles.
            _commandFactory.Get<BuildStickyBubblesCommand>().Execute(levelConfig.DeserializeElements<StickyBubbleConfig>(), referenceMap);
            _commandFactory.Get<BuildSpikesCommand>().Execute(levelConfig.DeserializeElements<SpikesConfig>());
            _commandFactory.Get<BuildSimpleBouncersCommand>().Execute(levelConfig.DeserializeElements<SimpleBouncerConfig>());
            _commandFactory.Get<BuildBreakableBouncersCommand>().Execute(levelConfig.DeserializeElements<BreakableBouncerConfig>());
            _commandFactory.Get<BuildStringBouncersCommand>().Execute(levelConfig.DeserializeElements<StringBouncerConfig>());
            _commandFactory.Get<BuildLiftingBalloonsCommand>().Execute(levelConfig.DeserializeElements<LiftingBalloonConfig>(), referenceMap);
			_commandFactory.Get<BuildRopesCommand>().Execute(levelConfig.DeserializeElements<RopeConfig>(), referenceMap);
            _commandFactory.Get<BuildGameplayStoryElementsCommand>().Execute(levelConfig.DeserializeElements<GameplayStoryElementConfig>(), referenceMap);
            _commandFactory.Get<BuildTurbinesCommand>().Execute(levelConfig.DeserializeElements<TurbineConfig>(), referenceMap);
            _commandFactory.Get<BuildShelledBubblesCommand>().Execute(levelConfig.DeserializeElements<ShelledBubbleConfig>(), referenceMap);
            _commandFactory.Get<BuildGolemBubblesCommand>().Execute(levelConfig.DeserializeElements<GolemBubbleConfig>(), referenceMap);
            _commandFactory.Get<BuildFlyingBubblesCommand>().Execute(levelConfig.DeserializeElements<FlyingBubbleConfig>(), referenceMap);
			_commandFactory.Get<BuildWindZonesCommand>().Execute(levelConfig.DeserializeElements<WindZoneConfig>());
            _commandFactory.Get<BuildSpringsCommand>().Execute(levelConfig.DeserializeElements<SpringConfig>(), referenceMap);
            _commandFactory.Get<BuildMiniCannonCommand>().Execute(levelConfig.DeserializeElements<MiniCannonConfig>());
            _commandFactory.Get<BuildColorPortalsCommand>().Execute(levelConfig.DeserializeElements<ColorPortalConfig>());
            _commandFactory.Get<BuildAntiGravityAddOnsCommand>().Execute(levelConfig.DeserializeElements<AntiGravityAddOnConfig>(), referenceMap);
            _commandFactory.Get<BuildLogicCommand>().Execute(levelConfig, referenceMap);
            _commandFactory.Get<BuildColorSequencersCommand>().Execute(levelConfig.DeserializeElements<ColorSequencerConfig>(), referenceMap);
            _commandFactory.Get<BuildGeysersCommand>().Execute(levelConfig.DeserializeElements<GeyserConfig>());
			// Connections are created over gridNodeList after every builder above has added its
			// nodes. Spiky bubbles are built after this step.
			_gameplayNoAllocCommands.CreateConnectionsCommand.Execute(_levelModel.gridNodeList, 1f);
            _commandFactory.Get<BuildSpikyBubblesCommand>().Execute(levelConfig.DeserializeElements<SpikyBubbleConfig>(), referenceMap);

            // Culling is initialized only after all elements exist.
            _commandFactory.Get<InitializeCullingCommand>().Execute();

			_gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
        }
    }
}
