/*
 * Handles quests about spinning a wheel. Whether such a quest can be triggered or stays playable
 * depends only on the coin wheel or ad wheel feature being unlocked, not on any level.
 * GetMatchingLevels still offers unlocked, not mastered levels, and "show me" points to the wheel.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;
using ResultType = fenlevio.city.QuestProgressDialogRoot.ResultType;

namespace fenlevio.city
{
    public class SpinAnyWheelXAmountStrategy : QuestStrategyBase
    {
        private readonly CityModel _cityModel;
        private readonly UserDataModel _userDataModel;

        public SpinAnyWheelXAmountStrategy(
            CityModel cityModel,
            UserDataModel userModel
        )
        {
            _type = QuestType.SpinAnyWheelXAmount;
            _cityModel = cityModel;
            _userDataModel = userModel;
        }

        public override bool IsActiveQuestPlayableInCity(SingleQuestProgress questProgress)
        {
            // Playability of an active quest uses the same unlock test as triggering.
            return CanTrigger(questProgress.quest);
        }

        public override bool CanTrigger(Quest quest)
        {
            IUserProgressReadonly progress = _userDataModel.GetProgress();
            // No TypeCheck is made here; either wheel being unlocked is enough.
            return progress.IsFeatureUnlocked(UnlockableFeatures.COIN_WHEEL) ||
                   progress.IsFeatureUnlocked(UnlockableFeatures.AD_WHEEL);
        }

        public override List<LevelNodeConfig> GetMatchingLevels(Quest quest)
        {
          var builder = new FilterSet<LevelNodeConfig>();

          builder.Add(new IsUnlockedLevelNodeFilter(_cityModel).AllowEmptyResult());
          // Levels are filtered by unlock and mastery only, with no tier filter.
          builder.Add(new NotMasteredLevelNodeFilter(_cityModel).PreventEmptyResult());

          FilterSet<LevelNodeConfig> filter = builder;

          List<LevelNodeConfig> filterResult = filter.GetFilterResult(_cityModel.GetCityConfig().levelNodes);

          return filterResult;
        }

        public override ResultType GetShowMeType(Quest quest)
        {
            return ResultType.Wheel;
        }
    }
}
