/*
 * While quests are enabled, sends the collect-builder quest signal, with no count, for each level
 * result in which collectedBuilder is set.
 */
namespace fenlevio.city {
    using fenlevio.foundation;
    using fenlevio.application;

    using UnityEngine;

    public class ApplyGameplayResultToCollectBeaversCommand : BaseCommand {
        [Inject]
        protected FeatureFlags _featureFlags;
        [Inject]
        protected QuestSignals _questSignals;

        public void Execute(GameplayResultsParameters gameplayResultsParameters)
        {
            if(_featureFlags.quests)
            {
                if(gameplayResultsParameters.collectedBuilder != null)
                {
                    _questSignals.collectBuilderSignal.Dispatch();
                }
            }
        }
    }
}
