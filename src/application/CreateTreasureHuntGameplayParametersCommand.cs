/*
 * Builds the start parameters for the next treasure hunt level of a timed event. The number of
 * levels beaten serves as the zero-based index into the configured level nodes, and the shown
 * level number is that index plus one. Normal rewards, payout, score display and the win dialog
 * are all turned off, which leaves result handling to the timed event flow. The companion comes
 * from the current city content, and the theme description comes from the timed event content
 * model.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class CreateTreasureHuntGameplayParametersCommand : BaseCommand
    {
        [Inject]
        protected fenlevio.city.CityModel _cityModel;
        [Inject]
        protected ConfigService _configService;
        [Inject]
        protected ContentService _contentService;
        [Inject]
        protected ITimedEventsService _timedEventsService;
        [Inject]
        protected TimedEventsContentModel _timedEventsContentModel;

        public GameplayStartParameters Execute(TimedEvent timedEvent)
        {
            var progress = timedEvent.progress.GetTreasureHuntProgress();
            var config = timedEvent.config.treasureHuntConfig;

            // After 2 beaten levels this reads levelNodes[2] and shows "3". When every level is
            // already beaten, the index is past the end and the lookup throws.
            int nextLevel = progress.GetNumLevelsBeaten();
            TimedEventLevelNode levelNode = config.levelNodes[nextLevel];

            string companionId = _contentService.GetCurrentCityContent().GetWorldCityConfig().companionId;

            var result = new GameplayStartParameters();
            result.levelName = levelNode.levelName;
            result.levelNumberText = (nextLevel + 1).ToString();
            result.tierPath = default(fenlevio.city.TierPath);
            result.potentialOneTimeRewards = new LevelTierRewards();
            result.resourceRewards = new fenlevio.city.config.ResourceRewards();
            result.builderReward = null;
            result.backgroundId = string.Empty;

            result.overrides = new LevelTierOverrides();
            // The shot count is copied only when the node sets an override. Otherwise the
            // LevelTierOverrides object keeps its own default.
            if (levelNode.numberOfShotsOverride != null)
            {
                result.overrides.numberOfShots = levelNode.numberOfShotsOverride;
            }

            result.companionId = companionId;
            result.showMeId = null;
            result.missionId = null;
            result.bubbleColorDifficultyAdjustment = 0;

            result.timedEvent = timedEvent;
            result.timedEventLevel = nextLevel + 1;
            // These flags, together with the empty rewards above, stop the regular level payout
            // and end screens for event levels.
            result.suppressResourcePayout = true;
            result.suppressScoreDisplay = true;
            result.skipWinDialog = true;

            result.timedEventBasicThemeDescriptionConfig = _timedEventsContentModel.GetBasicThemeDescriptionConfig(timedEvent.Type, timedEvent.config.contentId);

            return result;
        }
    }
}
