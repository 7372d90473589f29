/*
 * Chooses levels for quests about matching or dropping bubbles of a resource rarity. The sub-quest
 * string is mapped to one or more resource types, and the city's level nodes are filtered by
 * unlocked state, resources, main-branch position, current tier and not being mastered. A quest
 * with the Any sub-quest can always be triggered without looking at levels. Other colours need at
 * least one matching level.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
    public class MatchDropXBubblesOfColorStrategy : QuestStrategyBase
    {
        private readonly CityModel _cityModel;

        public MatchDropXBubblesOfColorStrategy(
            CityModel cityModel)
        {
            _cityModel = cityModel;
            _type = QuestType.MatchDropXBubblesOfColor;
        }

        public override bool CanTrigger(Quest quest)
        {
            if (!TypeCheck(quest))
            {
                SBDebug.LogWarning("Wrong Strategy for quest: " + quest.questType);
                return false;
            }

            var subQuestType = EnumUtils.GetEnum<MatchDropBubbleColorSubQuestType>(quest.subQuestType);
            // Any returns before any filtering, so it triggers even when no level currently
            // matches.
            if (subQuestType == MatchDropBubbleColorSubQuestType.Any)
            {
                // always can be triggered
                return true;
            }

            List<LevelNodeConfig> filterResult = GetMatchingLevels(quest);
            return (filterResult != null) && (filterResult.Count > 0);
        }

        public override List<LevelNodeConfig> GetMatchingLevels(Quest quest)
        {
            // A wrong quest type gives null, which CanTrigger and the base playability check treat
            // as no match.
            if (!TypeCheck(quest))
            {
                SBDebug.LogWarning("Wrong Strategy for quest: " + quest.questType);
                return null;
            }

            string subQuestType = quest.subQuestType;
            var type = EnumUtils.GetEnum<MatchDropBubbleColorSubQuestType>(subQuestType);
            var searchedResourceTypes = new List<Resource.Type>();
            // Each rarity sub-quest searches for a single resource type.
            switch (type)
            {
                case MatchDropBubbleColorSubQuestType.Common:
                {
                    searchedResourceTypes.Add(Resource.Type.Common);
                    break;
                }
                case MatchDropBubbleColorSubQuestType.Rare:
                {
                    searchedResourceTypes.Add(Resource.Type.Rare);
                    break;
                }
                case MatchDropBubbleColorSubQuestType.Epic:
                {
                    searchedResourceTypes.Add(Resource.Type.Epic);
                    break;
                }
                case MatchDropBubbleColorSubQuestType.Any:
                {
                    // Any searches all three types, so the all-resources filter looks for levels
                    // holding every rarity.
                    searchedResourceTypes.Add(Resource.Type.Common);
                    searchedResourceTypes.Add(Resource.Type.Rare);
                    searchedResourceTypes.Add(Resource.Type.Epic);
                    break;
                }

                default:
                    // An unknown sub-quest leaves the searched list empty, and the filters below
                    // still run with it.
                    SBDebug.LogWarning("Unknown sub-quest type: " + type);
                    break;
            }

            // Filtering starts from every level node in the city config.
            List<LevelNodeConfig> fullList = _cityModel.GetCityConfig().levelNodes;
            
            var builder = new FilterSet<LevelNodeConfig>();
            
            // unlocked
            builder.Add(new IsUnlockedLevelNodeFilter(_cityModel).AllowEmptyResult());
            
            // if any res is matching 
            builder.Add(new HasAnyResourcesLevelNodeFilter(_cityModel, searchedResourceTypes).AllowEmptyResult());
            
            // on main branch
            builder.Add(new IsOnMainBranchLevelNodeFilter().PreventEmptyResult());

            // all res is needed
            builder.Add(new HasAllResourcesLevelNodeFilter(_cityModel, searchedResourceTypes).PreventEmptyResult());
            
            // not mastered and current tier (1-3)
            builder.Add(new CurrentTierLevelNodeFilter(_cityModel, 1).PreventEmptyResult());
            builder.Add(new CurrentTierLevelNodeFilter(_cityModel, 2).PreventEmptyResult());
            builder.Add(new CurrentTierLevelNodeFilter(_cityModel, 3).PreventEmptyResult());
            builder.Add(new NotMasteredLevelNodeFilter(_cityModel).PreventEmptyResult());
            
            FilterSet<LevelNodeConfig> filter = builder;
            
            // The result may be empty; this method never returns null once the type check passes.
            List<LevelNodeConfig> filterResult = filter.GetFilterResult(fullList);

            return filterResult;
        }
    }
}
