using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    /// <summary>
    /// Only matters for balloon objectives in segmented levels; every other level keeps the
    /// configured goal.
    /// </summary>
    public class AdjustObjectiveBalloonGoalForSegmentedLevel : BaseCommand
    {
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected ObjectivesModel _objectivesModel;
        [Inject] protected ObjectiveBalloonModel _objectiveBalloonModel;

        /// <summary>
        /// Adjusts the objectives goal, which tells the player to lift of the balloon "X more meters", to take
        /// the already reached level height into account. 
        /// </summary>
        public void Execute(ILevelConfigByteDeserializer levelConfig)
        {
            if (!(_objectivesModel.objectiveType == ObjectiveType.Balloon && levelConfig.IsSegmentedLevel()))
            {
                return;
            }
            var levelHeight = levelConfig.GetLevelConfigProperties().LevelHeight;
            var highestReachedHeight = _objectiveBalloonModel.currentHighestHeight;
            // Example: level height 40.2 and highest height 12 give a goal of 41 - 12 = 29. Relies
            // on BuildObjectiveBalloonCommand having set currentHighestHeight first.
            _objectivesModel.goal = Mathf.CeilToInt(levelHeight) - highestReachedHeight;
        }
    }
}
