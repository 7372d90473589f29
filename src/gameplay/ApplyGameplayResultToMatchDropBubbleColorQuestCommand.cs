/*
 * Reports bubble collection to quests. Each gathered resource sends its amount to the matching
 * color subquest, and a grand total goes to the Any subquest. The total also includes bubbles from
 * color groups that the level's resource rewards do not map to any resource; those groups get no
 * signal of their own.
 */
namespace fenlevio.gameplay {
    using fenlevio.foundation;
    using fenlevio.application;
    using fenlevio.city.config;
    using fenlevio.gameplay.config;

    using UnityEngine;
    using System.Collections.Generic;
    using System.Linq;

    public class ApplyGameplayResultToMatchDropBubbleColorQuestCommand : BaseCommand {
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject]
        protected QuestSignals _questSignals;
        [Inject]
        protected LevelModel _levelModel;
        [Inject]
        protected GatheredResourcesModel _gatheredResourcesModel;
        [Inject]
        protected FeatureFlags _featureFlags;

        public void Execute()
        {
            if(_featureFlags.quests)
            {
                ResourceCollection finalGatheredResources = _gameplayNoAllocCommands.CalculateGatheredResourcesCommand.Execute(true);
                int totalBubblesOfColorCollected = 0;
                // Adds to the Any total as it loops. An empty collection skips the loop and leaves
                // the total at 0.
                if(!finalGatheredResources.IsEmpty())
                {
                    foreach(Resource resource in finalGatheredResources)
                    {
                        Resource.Type resourceType = resource.type;
                        MatchDropBubbleColorSubQuestType subQuestType = QuestConfigHelper.GetSubQuestType(resourceType);
                        int amount = resource.amount;
                        totalBubblesOfColorCollected += amount;
                        _questSignals.matchDropXBubblesOfColorSignal.Dispatch(subQuestType, amount);
                    }
                }

                ResourceRewards levelRewardedResources = _levelModel.gameplayParameters.resourceRewards;
                {
                    List<int> availableColorGroups = levelRewardedResources.mappings.ConvertAll<int>((ResourceColorGroupMapping c) => { return (int)c.colorGroup; });
                    // Walks color group indices 0 through 4 and adds the collected bubbles of each
                    // group missing from the level's reward mappings.
                    for (int i = 0; i < 5; i++)
                    {
                        if (!availableColorGroups.Contains(i))
                        {
                            ColorGroup colorGroup = (ColorGroup)i;
                            int bubblesForColorGroupCollected = _gatheredResourcesModel.GetCollectedBubbles(colorGroup);
                            totalBubblesOfColorCollected += bubblesForColorGroupCollected;
                        }

                    }
                    // For example, gathered resources of 12 and 5, mappings for groups 0 and 1,
                    // and 3, 0 and 4 bubbles in groups 2, 3 and 4 send 12 and 5 to their colors
                    // and 24 to Any.
                    _questSignals.matchDropXBubblesOfColorSignal.Dispatch(MatchDropBubbleColorSubQuestType.Any, totalBubblesOfColorCollected);
                }
            }
        }
    }
}
