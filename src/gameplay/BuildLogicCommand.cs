/*
 * Builds the level's logic layer from the deserialized config. One logic-line deserializer is
 * shared by every block. Grid groups are built first and registered by id so that later switch
 * blocks can find them. Each later element type becomes an injected block, set up from its config,
 * and most are added to a typed list in the logic model. Some Setup calls use maps that the
 * bubble, collectible, story element and fire objective builders must fill before this runs.
 */
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class BuildLogicCommand : BaseCommand
    {
        [Inject] protected LogicModel _logicModel;
        [Inject] protected Injector _injector;

        public void Execute(ILevelConfigByteDeserializer levelConfig, LevelElementsReferenceMapping referenceMapping)
        {
            // Every Setup call below gets this same deserializer, whose logic lines are stored in
            // the model.
            var deserializer = new LogicLineDeserializer(levelConfig);
            _logicModel.logicLines = deserializer.LogicLines;
            
            // The local alias is filled in the grid group loop and read by the attractor and
            // detractor switch loops, so the grid group loop must stay first.
            var createdGridGroupBlocks = referenceMapping.createdGridGroupBlocks;
            foreach (var gridGroupConfig in levelConfig.DeserializeElements<GridGroupConfig>())
            {
                var gridGroupBlock = CreateBlock<GridGroupBlock>();
                // Grid groups are resolved against the already-built bubbles and collectibles.
                gridGroupBlock.Setup(gridGroupConfig, deserializer, referenceMapping.createdBubbles, referenceMapping.createdCollectibles);
                _logicModel.gridGroups.Add(gridGroupBlock);
                createdGridGroupBlocks[gridGroupConfig.id] = gridGroupBlock;
            }
            
            foreach (var logicNodeConfig in levelConfig.DeserializeElements<LogicNodeConfig>())
            {
                var logicNodeBlock = CreateBlock<LogicNodeBlock>();
                logicNodeBlock.Setup(logicNodeConfig, deserializer);
                _logicModel.logicNodes.Add(logicNodeBlock);
            }

            foreach (var cannonRuleOverwriteSwitchConfig in levelConfig.DeserializeElements<CannonRuleOverwriteSwitchConfig>()) 
            {
                var cannonRuleOverwriteSwitchBlock = CreateBlock<CannonRuleOverwriteSwitchBlock>();
                cannonRuleOverwriteSwitchBlock.Setup(cannonRuleOverwriteSwitchConfig, deserializer);
                _logicModel.cannonRuleOverwriteSwitches.Add(cannonRuleOverwriteSwitchBlock);
            }

            foreach (var powerUpAttractorSwitchConfig in levelConfig.DeserializeElements<PowerUpAttractorSwitchConfig>()) {
                var powerUpAttractorSwitchBlock = CreateBlock<PowerUpAttractorSwitchBlock>();
                // Power-up, hinge and pixie attractor switches and pixie detractor switches all
                // get the grid group map built above.
                powerUpAttractorSwitchBlock.Setup(powerUpAttractorSwitchConfig, deserializer, createdGridGroupBlocks);
                _logicModel.powerUpAttractorSwitches.Add(powerUpAttractorSwitchBlock);
            }

            foreach (var hingeAttractorSwitchConfig in levelConfig.DeserializeElements<HingeAttractorSwitchConfig>()) {
                var hingeAttractorSwitchBlock = CreateBlock<HingeAttractorSwitchBlock>();
                hingeAttractorSwitchBlock.Setup(hingeAttractorSwitchConfig, deserializer, createdGridGroupBlocks);
                _logicModel.hingeAttractorSwitches.Add(hingeAttractorSwitchBlock);
            }

            foreach (var pixieAttractorSwitchConfig in levelConfig.DeserializeElements<PixieAttractorSwitchConfig>()) {
                var pixieAttractorSwitchBlock = CreateBlock<PixieAttractorSwitchBlock>();
                pixieAttractorSwitchBlock.Setup(pixieAttractorSwitchConfig, deserializer, createdGridGroupBlocks);
                _logicModel.pixieAttractorSwitches.Add(pixieAttractorSwitchBlock);
            }

            foreach (var pixieDetractorSwitchConfig in levelConfig.DeserializeElements<PixieDetractorSwitchConfig>()) {
                var pixieDetractorSwitchBlock = CreateBlock<PixieDetractorSwitchBlock>();
                pixieDetractorSwitchBlock.Setup(pixieDetractorSwitchConfig, deserializer, createdGridGroupBlocks);
                _logicModel.pixieDetractorSwitches.Add(pixieDetractorSwitchBlock);
            }
            
            foreach (var logicTriggerConfig in levelConfig.DeserializeElements<LogicTriggerConfig>())
            {
                var logicTriggerBlock = CreateBlock<LogicTriggerBlock>();
                logicTriggerBlock.Setup(logicTriggerConfig, deserializer);
                _logicModel.triggers.Add(logicTriggerBlock);
            }

            // Tutorial, track funnel, story element switch, block input, objective balloon trigger
            // and camera top trigger blocks are added to no list in the logic model. This method
            // keeps no reference to them after Setup.
            foreach (var tutorialLogicConfig in levelConfig.DeserializeElements<TutorialLogicConfig>())
            {
                var tutorialLogicBlock = CreateBlock<TutorialLogicBlock>();
                tutorialLogicBlock.Setup(tutorialLogicConfig, deserializer);
            }

            foreach (var trackFunnelLogicConfig in levelConfig.DeserializeElements<TrackFunnelLogicConfig>())
            {
                var trackFunnelLogicBlock = CreateBlock<TrackFunnelLogicBlock>();
                trackFunnelLogicBlock.Setup(trackFunnelLogicConfig, deserializer);
            }

            foreach (var gameplayStoryElementSwitchConfig in levelConfig.DeserializeElements<GameplayStoryElementSwitchConfig>())
            {
                var gameplayStoryElementSwitchBlock = CreateBlock<GameplayStoryElementSwitchBlock>();
                // Needs createdStoryElements, which BuildGameplayStoryElementsCommand fills by
                // config id.
                gameplayStoryElementSwitchBlock.Setup(gameplayStoryElementSwitchConfig, deserializer,
                    referenceMapping.createdStoryElements);
            }
            
            foreach (var litFireLogicConfig in levelConfig.DeserializeElements<LitFireLogicConfig>())
            {
                var fireLitLogicBlock = CreateBlock<LitFireLogicBlock>();
                // Needs createdObjectiveFlammable, which the fire objective builder fills with
                // torch data by torch id.
                fireLitLogicBlock.Setup(litFireLogicConfig, deserializer,
                    referenceMapping.createdObjectiveFlammable);
                _logicModel.litFireLogics.Add(fireLitLogicBlock);
            }
            
            foreach (var blockInputSwitchConfig in levelConfig.DeserializeElements<BlockInputSwitchConfig>())
            {
                var blockInputSwitchBlock = CreateBlock<BlockInputSwitchBlock>();
                blockInputSwitchBlock.Setup(blockInputSwitchConfig, deserializer);
            }
            
            foreach (var objectiveBalloonTriggerLogicConfig in levelConfig.DeserializeElements<ObjectiveBalloonTriggerLogicConfig>())
            {
                CreateBlock<ObjectiveBalloonTriggerLogicBlock>().Setup(objectiveBalloonTriggerLogicConfig,deserializer);
            }

            foreach (var cameraTopTriggerLogicConfig in levelConfig.DeserializeElements<CameraTopTriggerLogicConfig>())
            {
                CreateBlock<CameraTopTriggerLogicBlock>().Setup(cameraTopTriggerLogicConfig, deserializer);
            }
        }

        /// <summary>
        /// Injection runs before the caller's Setup, so injected fields are filled by the time
        /// Setup uses the block.
        /// </summary>
        private T CreateBlock<T>() where T : class, new()
        {
            T logicNodeBlock = new T();
            _injector.Inject(logicNodeBlock);
            return logicNodeBlock;
        }
    }
}
