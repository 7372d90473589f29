/*
 * Builds the GameplayStartParameters for the next unbeaten level of a Treasure Hunt or Survival
 * event. The number of levels already beaten is used as the zero-based index into the event
 * config's level nodes. That node supplies the level name and an optional shot-count override.
 * Other event types log an error and return null, which callers must check. The result turns off
 * resource payout, score display and the win dialog, and carries the event together with its
 * one-based level number.
 */
using fenlevio.city;
using fenlevio.city.config;
using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.application
{
    public class CreateTimedEventGameplayParametersCommand : BaseCommand
    {
        [Inject] protected CityModel _cityModel;
        [Inject] protected ConfigService _configService;
        [Inject] protected ContentService _contentService;
        [Inject] protected ITimedEventsService _timedEventsService;
        [Inject] protected TimedEventsContentModel _timedEventsContentModel;

        public CreateTimedEventGameplayParametersCommand()
        {
        }

        /// <summary>
        /// Expects at least one unbeaten level node to remain, because the beaten count is used
        /// directly as the node index.
        /// </summary>
        public GameplayStartParameters Execute(TimedEvent timedEvent)
        {
            int timedEventLevel;
            IntOverrideWrapper numberOfShots;
            string levelNumberText;
            string maxLevelNumberText = null;
            string levelName;

            if (timedEvent.Type == TimedEventConstants.Type.TreasureHunt)
            {
                ITreasureHuntProgressReadonly treasureHuntProgress = timedEvent.progress.GetTreasureHuntProgress();
                TreasureHuntTimedEventConfig treasureHuntConfig = timedEvent.config.treasureHuntConfig;

                // Example: with two levels beaten, the node at index 2 is used and the level
                // number text reads "3".
                timedEventLevel = treasureHuntProgress.GetNumLevelsBeaten();
                TimedEventLevelNode levelNode = treasureHuntConfig.levelNodes[timedEventLevel];
                numberOfShots = levelNode.numberOfShotsOverride;
                levelName = levelNode.levelName;

                int levelNumber = timedEventLevel + 1;
                levelNumberText = levelNumber.ToString();
            }
            else if (timedEvent.Type == TimedEventConstants.Type.Survival)
            {
                SurvivalTimedEvent survivalEvent = (SurvivalTimedEvent) timedEvent;
                ITimedEventSurvivalProgressReadonly survivalProgress = timedEvent.progress.GetSurvivalProgress();
                SurvivalTimedEventConfig survivalConfig = timedEvent.config.survivalConfig;

                timedEventLevel = survivalProgress.GetNumberOfLevelsBeaten();
                TimedEventLevelNode levelNode = survivalConfig.levelNodes[timedEventLevel];
                numberOfShots = levelNode.numberOfShotsOverride;
                levelName = levelNode.levelName;

                // Survival shows the level's position inside its current stage rather than its
                // position in the whole event.
                SurvivalStageConfig stageConfig = survivalEvent.GetCurrentStageConfig();
                // Example: a stage with minLevel 5 and 5 levels beaten gives 5 - 5 + 1 = 1, so the
                // text reads "1" out of the stage's levelCount.
                int levelNumberInStage = timedEventLevel - stageConfig.minLevel + 1;
                levelNumberText = levelNumberInStage.ToString();
                // Only Survival sets a maximum; for Treasure Hunt it stays null.
                maxLevelNumberText = stageConfig.levelCount.ToString();
            }
            else
            {
                SBDebug.LogError("Cannot create gameplay parameters, unsupported event type.");
                return null;
            }

            // The companion comes from the current city's world config, not from the event.
            string companionId = _contentService.GetCurrentCityContent().GetWorldCityConfig().companionId;

            // timedEventLevel is stored one-based here, while the local variable of the same name
            // holds the zero-based count of beaten levels.
            GameplayStartParameters parameters = new GameplayStartParameters
            {
                levelName = levelName,
                levelNumberText = levelNumberText,
                maxLevelNumberText = maxLevelNumberText,
                tierPath = new TierPath(),
                potentialOneTimeRewards = new LevelTierRewards(),
                resourceRewards = new ResourceRewards(),
                builderReward = null,
                backgroundId = string.Empty,
                overrides = new LevelTierOverrides
                {

                },
                companionId = companionId,
                showMeId = null,
                missionId = null,
                bubbleColorDifficultyAdjustment = 0,
                timedEvent = timedEvent,
                timedEventLevel = timedEventLevel + 1,
                suppressResourcePayout = true,
                suppressScoreDisplay = true,
                skipWinDialog = true,
                timedEventBasicThemeDescriptionConfig = _timedEventsContentModel.GetBasicThemeDescriptionConfig(timedEvent.Type, timedEvent.config.contentId)
            };

            // The override is applied only when the node provides one; otherwise the overrides
            // object stays empty.
            if (numberOfShots != null)
            {
                parameters.overrides.numberOfShots = numberOfShots;
            }

            // This runs after the initializer, so the helper sees the final level name. The
            // parameters are passed by ref so the helper can assign to this variable.
            SegmentedLevelHelper.AssignSegmentedLevelNameHash(ref parameters);

            return parameters;
        }
    }
}
