/*
 * Builds a DailyChallenge mission only when the daily challenge is active at local time and the
 * player's current city is the challenge's city. Otherwise it returns null.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CreateDailyChallengeMissionCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;
        [Inject]
        protected ConfigService _configService;
        [Inject]
        protected IDateTimeService _dateTimeService;

        public Mission Execute(RepeatableMissionConfig config)
        {
            Mission mission = null;

            var dailyChallenge = _userDataModel.GetInventory().GetDailyChallengeInventory();
            bool isDailyChallengeActive = dailyChallenge.IsActive(_dateTimeService.Now(DateTimeType.Local));
            bool isAtCityOfChallenge = dailyChallenge.GetCity() == _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity();

            if (isDailyChallengeActive && isAtCityOfChallenge)
            {
                mission = new Mission {type = Mission.Type.DailyChallenge, bucket = config.bucket, priority = config.priority};
                // The challenge's remaining nodes become the levels the mission can send the
                // player to.
                mission.levelOptions = dailyChallenge.GetRemainingNodes();
                mission.progress.needed = _configService.GetConfig<DailyChallengeConfig>().levelsRequired;
                // Collected is derived from what is left. For example, with 5 levels required and
                // 2 nodes remaining, collected is 3.
                mission.progress.collected = mission.progress.needed - dailyChallenge.GetRemainingNodes().Count;
                // The mission expires at the challenge's refresh time. It is marked Local to match
                // the local clock used by the activity check.
                mission.expirationDate.date = dailyChallenge.GetRefreshTime();
                mission.expirationDate.type = DateTimeType.Local;
            }

            return mission;
        }
    }
}
