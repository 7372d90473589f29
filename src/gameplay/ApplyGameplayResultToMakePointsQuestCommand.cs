/*
 * While quests are enabled, sends the level's whole final score to the make-points quest signal as
 * the number of points gained.
 */
namespace fenlevio.gameplay {
    using fenlevio.foundation;
    using fenlevio.application;

    using UnityEngine;

    public class ApplyGameplayResultToMakePointsQuestCommand : BaseCommand {
        [Inject]
        protected ScoreModel _scoreModel;
        [Inject]
        protected FeatureFlags _featureFlags;
        [Inject]
        protected QuestSignals _questSignals;

        public void Execute()
        {
            if(_featureFlags.quests)
            {
                int pointsIncreased = _scoreModel.score;
                _questSignals.makePointsSignal.Dispatch(pointsIncreased);
            }
        }
    }
}
