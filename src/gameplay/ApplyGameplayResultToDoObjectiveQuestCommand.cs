/*
 * Reports the level's objective progress to quests. It maps the objective type to a subquest type
 * and sends the progress value as the amount.
 */
using fenlevio.foundation;
using fenlevio.application;
using fenlevio.gameplay.config;
using UnityEngine;

namespace fenlevio.gameplay {
    public class ApplyGameplayResultToDoObjectiveQuestCommand : BaseCommand {
        [Inject]
        protected FeatureFlags _featureFlags;
        [Inject]
        protected QuestSignals _questSignals;
        [Inject]
        protected ObjectivesModel _objectivesModel;
        [Inject]
        protected QuestModel _questModel;

        public void Execute()
        {
            if(_featureFlags.quests)
            {
                ObjectiveType objectiveType = _objectivesModel.objectiveType;
                ObjectiveSubQuestType valueType = QuestConfigHelper.GetObjectiveSubQuestType(objectiveType);
                int progress = _objectivesModel.progress;
                // Balloon objectives send 1 only when the objective is complete and nothing
                // otherwise, so a level counts once rather than by its progress. Every other type
                // sends the raw progress, even 0.
                if(valueType == ObjectiveSubQuestType.Balloon)
                { // special handling fixed to 1
                    if (_objectivesModel.IsComplete)
                    {
                       _questSignals.doObjectiveSignal.Dispatch(valueType, 1);
                    }
                } else
                {
                    _questSignals.doObjectiveSignal.Dispatch(valueType, progress);
                }

            }
        }
    }
}
