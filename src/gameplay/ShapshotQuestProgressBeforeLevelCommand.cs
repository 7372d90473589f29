/*
 * Records, before a level starts, how much each current quest has collected. When the quest
 * feature is enabled, each current quest's amount is added to the gameplay model's
 * questAmountCollectedBeforeLevel, keyed by its difficulty. With the flag off, nothing is
 * recorded.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class ShapshotQuestProgressBeforeLevelCommand : BaseCommand
    {
        [Inject]
        protected FeatureFlags _featureFlags { get; set; }

        [Inject]
        protected QuestGameplayModel _questGameplayModel { get; set; }
        
        [Inject]
        protected UserDataModel _userDataModel { get; set; }

        public void Execute()
        {
            if (_featureFlags.quests)
            {
                var userProgress = _userDataModel.GetProgress();
                IQuestProgressReadonly questProgress = userProgress.GetQuestProgress();
                var currentQuests = questProgress.GetCurrentQuests();

                foreach (var currQuest in currentQuests)
                {
                    var difficulty = currQuest.Key;
                    var amount = currQuest.Value.currentAmount;
                    _questGameplayModel.questAmountCollectedBeforeLevel.Add(difficulty, amount);
                }
            }
        }
    }
}
