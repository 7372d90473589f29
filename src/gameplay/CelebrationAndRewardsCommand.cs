/*
 * Runs the end-of-level steps in a fixed order: one-time level rewards, gathered resources, daily
 * challenge completion with the current tracking round id, one added life stamped with UTC now,
 * and then saved level progress.
 */
using System;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.city;

namespace fenlevio.gameplay
{
    public class CelebrationAndRewardsCommand : BaseCommand
    {
        [Inject]
        public CommandFactory _commandFactory { protected get; set; }

        [Inject]
        public LevelModel _levelModel { private get; set; }

        [Inject]
        public ScoreModel _scoreModel { private get; set; }

        [Inject]
        public ITrackingService _trackingService { private get; set; }

        public void Execute(GameplayResultsParameters gameplayResultsParameters)
        {
            _commandFactory.Get<AwardOneTimeLevelRewardsCommand>().Execute(gameplayResultsParameters.oneTimeRewards);
            _commandFactory.Get<AwardGatheredResourcesCommand>().Execute(gameplayResultsParameters.gatheredResources);
            _commandFactory.Get<DailyChallengeLevelCompleteCommand>().Execute(gameplayResultsParameters.startParameters.tierPath.nodePath, _trackingService.GetCurrentRoundId());
            _commandFactory.Get<AddLiveCommand>().Execute(DateTime.UtcNow);
            SaveProgress();
        }

        void SaveProgress()
        {
            var score = _scoreModel.score;
            var tierPath = _levelModel.gameplayParameters.tierPath;

            // Progress is stored only for a valid tier path, as the reached tier and final score
            // under the path's node path.
            if (tierPath.IsValid())
            {
                var nodePath = tierPath.nodePath;
                var tier = tierPath.tier;

                var levelProgress = new LevelProgress(tier, score);

                _commandFactory.Get<SetLevelProgressCommand>().Execute(nodePath, levelProgress);
            }
        }
    }
}
