/*
 * Turns a finished level into beat-tier quest signals, one per tier from 1 up to the level's tier,
 * capped at 3. Nothing is sent when quests are off, the level was already mastered, the tier path
 * is invalid or the objective was not completed.
 */
namespace fenlevio.city {
    using fenlevio.foundation;
    using fenlevio.application;

    using UnityEngine;

    public class ApplyGameplayResultToBeatLevelsInTierOrHigherCommand : BaseCommand {
        [Inject]
        protected FeatureFlags _featureFlags;
        [Inject]
        protected QuestSignals _questSignals;

        public void Execute(GameplayResultsParameters gameplayResultsParameters)
        {
            if(_featureFlags.quests)
            {
                if(!gameplayResultsParameters.startParameters.isMasteredLevel)
                {
                    TierPath tierPath = gameplayResultsParameters.startParameters.tierPath;
                    if(tierPath.IsValid())
                    {
                        if(gameplayResultsParameters.isObjectiveComplete)
                        {
                            int tier = tierPath.tier;
                            // The signals are cumulative. A tier 3 win sends Tier1, Tier2 and
                            // Tier3; a tier 2 win sends Tier1 and Tier2; any tier of 1 or less,
                            // including 0, still sends Tier1.
                            _questSignals.beatTierOrHigherSignal.Dispatch(BeatLevelTierSubQuestType.Tier1);

                            if(tier > 1)
                            {
                                _questSignals.beatTierOrHigherSignal.Dispatch(BeatLevelTierSubQuestType.Tier2);

                                if(tier > 2)
                                {
                                    _questSignals.beatTierOrHigherSignal.Dispatch(BeatLevelTierSubQuestType.Tier3);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
