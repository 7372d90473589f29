/*
 * Passes a finished level to each quest-progress command in a fixed order: bubble colors, points,
 * objective, power-ups, boosts, tier beaten and builder collected.
 * UpdateQuestProgressAfterLevelCommand runs last, after every quest signal for the level has gone
 * out.
 */
namespace fenlevio.gameplay {
    using fenlevio.foundation;
    using fenlevio.application;

    using UnityEngine;

    public class ApplyGameplayResultToQuestCommand : BaseCommand {
        [Inject]
        protected FeatureFlags _featureFlags;

        public void Execute(GameplayResultsParameters gameplayResultsParameters)
        {
            // The quests flag is checked here and again inside each of the seven signal commands,
            // so each one stays gated when it runs on its own.
            if(_featureFlags.quests)
            {
                _commandFactory.Get<ApplyGameplayResultToMatchDropBubbleColorQuestCommand>().Execute();
                _commandFactory.Get<ApplyGameplayResultToMakePointsQuestCommand>().Execute();
                _commandFactory.Get<ApplyGameplayResultToDoObjectiveQuestCommand>().Execute();
                _commandFactory.Get<ApplyGameplayResultToActivatePowerUpQuestCommand>().Execute();
                _commandFactory.Get<ApplyGameplayResultToActivateBoosterQuestCommand>().Execute();
                _commandFactory.Get<city.ApplyGameplayResultToBeatLevelsInTierOrHigherCommand>().Execute(gameplayResultsParameters);
                _commandFactory.Get<city.ApplyGameplayResultToCollectBeaversCommand>().Execute(gameplayResultsParameters);
                _commandFactory.Get<UpdateQuestProgressAfterLevelCommand>().Execute();
            }
        }
    }
}
