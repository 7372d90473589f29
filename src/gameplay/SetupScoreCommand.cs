/*
 * Configures ScoreModel from the ScoringConfig held by the config service, then dispatches 0 to
 * the UI score display. It therefore needs to run before any score update reaches the UI.
 */
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class SetupScoreCommand : BaseCommand
    {
        [Inject]
        protected ScoreModel _scoreModel;
        [Inject]
        protected GameplayUISignals _gameplayUISignals;
        [Inject]
        protected ConfigService _configService;

        public void Execute()
        {
            ScoringConfig scoringConfig = _configService.GetConfig<ScoringConfig>();
            _scoreModel.Setup(scoringConfig);
            _gameplayUISignals.toUI.updateScore.Dispatch(0);
        }
    }
}
