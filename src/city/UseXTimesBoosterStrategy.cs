/*
 * Handles quests about using boosters a number of times. The sub-quest string names a booster or
 * Any, and levels are only offered when that booster is unlocked through the user's feature
 * progress. Matching levels are unlocked ones, then filtered by current tier 1 to 3 and not being
 * mastered. CanTrigger needs at least one matching level, while the base playability check for an
 * active quest uses the same GetMatchingLevels result.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.gameplay;

namespace fenlevio.city
{
    public class UseXTimesBoosterStrategy : QuestStrategyBase
    {
        private readonly CityModel _cityModel;
        private readonly UserDataModel _userDataModel;

        public UseXTimesBoosterStrategy(
            CityModel cityModel,
            UserDataModel userDataModel
        )
        {
            _cityModel = cityModel;
            _userDataModel = userDataModel;
            _type = QuestType.UseXTimesBooster;
        }

        public override bool CanTrigger(Quest quest)
        {
            if (!TypeCheck(quest))
            {
                SBDebug.LogWarning("Wrong Strategy for quest: " + quest.questType);
                return false;
            }

            List<LevelNodeConfig> filterResult = GetMatchingLevels(quest);
            // One matching level is enough, whatever neededAmountX is.
            return (filterResult != null) && (filterResult.Count > 0);
        }

        private bool IsBoostUnlocked(BoostType boostType)
        {
            // Each boost type is looked up as an unlockable feature and checked against the user's
            // progress.
            var feature = UnlockableFeatures.GetFeatureForBoost(boostType);
            var isUnlocked = _userDataModel.GetProgress().IsFeatureUnlocked(feature);
            return isUnlocked;
        }

        private bool IsBoostUnlocked(BoostSubQuestType boostType)
        {
            if (boostType == BoostSubQuestType.Any)
            {
                // Any is satisfied by the first of Fireball, BombRush or RemoveHinge that is
                // unlocked.
                return IsBoostUnlocked(BoostType.Fireball) || IsBoostUnlocked(BoostType.BombRush) || IsBoostUnlocked(BoostType.RemoveHinge);
            }
            else
            {
                // A specific sub-quest is mapped to its boost type before the feature check.
                return IsBoostUnlocked(QuestConfigHelper.GetBoostType(boostType));
            }
        }

        public override List<LevelNodeConfig> GetMatchingLevels(Quest quest)
        {
            string subQuestType = quest.subQuestType;
            var enumBoostType = EnumUtils.GetEnum<BoostSubQuestType>(subQuestType);

            // A locked booster gives null, so both CanTrigger and the base playability check
            // report no match.
            if (!IsBoostUnlocked(enumBoostType))
            {
                // it makes no sense that a quest is active if the boost is not unlocked
                return null;
            }
            
            var builder = new FilterSet<LevelNodeConfig>();
            
            // unlocked
            builder.Add(new IsUnlockedLevelNodeFilter(_cityModel).AllowEmptyResult());
        
            // not mastered and current tier (1-3)
            builder.Add(new CurrentTierLevelNodeFilter(_cityModel, 1).PreventEmptyResult());
            builder.Add(new CurrentTierLevelNodeFilter(_cityModel, 2).PreventEmptyResult());
            builder.Add(new CurrentTierLevelNodeFilter(_cityModel, 3).PreventEmptyResult());
            builder.Add(new NotMasteredLevelNodeFilter(_cityModel).PreventEmptyResult());
            
            FilterSet<LevelNodeConfig> filter = builder;
            
            // The filters run over every level node in the city config.
            List<LevelNodeConfig> filterResult = filter.GetFilterResult(_cityModel.GetCityConfig().levelNodes);

            return filterResult;
        }
    }
}
