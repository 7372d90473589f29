/*
 * Replaces the reward list of the current quest stored under one difficulty in the user's
 * progress. The difficulty's string form is the dictionary key, and if no quest is stored under
 * that key, Execute leaves the progress unchanged.
 */
using System.Collections.Generic;

namespace fenlevio.application
{
    /**
     * used as next "normal" reward during quest creation progress
     */
    public class UpdateAvailableRewardsInQuestTransaction : BaseProgressTransaction
    {
        private readonly QuestDifficulty _difficulty;
        private readonly List<RewardItemConfig> _rewards;

        public UpdateAvailableRewardsInQuestTransaction(QuestDifficulty difficulty, List<RewardItemConfig> rewards)
        {
            _difficulty = difficulty;
            _rewards = rewards;
        }

        public override void Execute(UserProgress progress)
        {
            QuestProgress qProgress = progress.questProgress;

            SingleQuestProgress currentQuest;
            if (qProgress.currentQuests.TryGetValue(_difficulty.ToString(), out currentQuest))
            {
                // The list reference is stored as given, so the quest and this transaction share
                // the same list object.
                currentQuest.rewards = _rewards;
            }
        }
    }
}
