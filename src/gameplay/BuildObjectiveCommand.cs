/*
 * Initializes the level objective from the config properties: type, goal and zero progress. It
 * then runs the builder for that objective type. Balloon, collectible, fire and pigeon house
 * objectives each pull their own element configs and fill the shared reference map where needed.
 */
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class BuildObjectiveCommand : BaseCommand
    {
        [Inject] protected ObjectivesModel _objectivesModel;
        [Inject] protected IGameplayCameraEngine _gameplayCameraEngine;

        public void Execute(ILevelConfigByteDeserializer levelConfig, LevelElementsReferenceMapping referenceMap)
        {
            _objectivesModel.objectiveType = levelConfig.GetLevelConfigProperties().objectiveType;
            _objectivesModel.goal = levelConfig.GetLevelConfigProperties().objectiveGoal;
            _objectivesModel.progress = 0;
            // Any other objective type builds nothing extra and keeps the configured goal
            // unchanged.
            switch (levelConfig.GetLevelConfigProperties().objectiveType)
            {
                case ObjectiveType.Balloon:
                {
                    _commandFactory.Get<BuildObjectiveBalloonCommand>().Execute(levelConfig.DeserializeElements<ObjectiveBalloonConfig>());
                    // Must follow the balloon build, because it reads the starting height set
                    // there and then replaces the configured goal only in segmented levels.
                    _commandFactory.Get<AdjustObjectiveBalloonGoalForSegmentedLevel>().Execute(levelConfig);
                    break;
                }

                case ObjectiveType.Collectibles:
                    _commandFactory.Get<BuildObjectiveCollectiblesCommand>().Execute(levelConfig.DeserializeElements<ObjectiveCollectibleConfig>(),referenceMap);
                    break;

                case ObjectiveType.Fire:
                    // Only fire objectives darken the background, and this happens before the
                    // torches and rooms are built.
                    _gameplayCameraEngine.SetBackgroundDarkened(true);
                    _commandFactory.Get<BuildFireObjectiveCommand>().Execute(levelConfig.DeserializeElements<TorchConfig>(),
                        levelConfig.DeserializeElements<TorchRoomDelimiterConfig>(),
                        ref referenceMap.createdObjectiveFlammable);
                    break;
                    
                case ObjectiveType.PigeonHouse:
                    _commandFactory.Get<BuildPigeonHouseCommand>().Execute(levelConfig.DeserializeElements<PigeonHouseConfig>(),referenceMap);
                    break;
            }
        }
    }
}
