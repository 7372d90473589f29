/*
 * Creates a Quest mission when the quests feature flag is on and the city queries report quests.
 * The mission tracks progress toward the jackpot: needed comes from QuestConfig and collected from
 * the player's quest progress.
 */
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CreateQuestMissionCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;
        [Inject]
        protected ConfigService _configService;
        [Inject]
        protected IDateTimeService _dateTimeService;
        [Inject]
        protected FeatureFlags _featureFlags;        
        [Inject]
        protected IQuestCityQueries _questCityCityQueries;        

        public Mission Execute(RepeatableMissionConfig config)
        {
            Mission mission = null;

            var progress = _userDataModel.GetProgress();
            var questProgress = progress.GetQuestProgress();
            // Both checks must pass. Otherwise the method returns null, even though quest progress
            // was already read.
            if (_featureFlags.quests && _questCityCityQueries.HasQuests())
            {
                mission = new Mission {type = Mission.Type.Quest, bucket = config.bucket, priority = config.priority};
                mission.progress.needed = _configService.GetConfig<QuestConfig>().GetNeededAmountForJackpot();
                mission.progress.collected = questProgress.GetCurrentAmountForJackpot();
            }

            return mission;
        }
    }
}
