/*
 * Progress command for test builds that fills the current quest of one difficulty up to its needed
 * amount.
 */
using System.Diagnostics;

namespace fenlevio.application
{
    public class CI_CompleteQuest : BaseProgressTransaction
    {
        private readonly QuestDifficulty _difficulty;

        public CI_CompleteQuest(QuestDifficulty difficulty)
        {
            _difficulty = difficulty;
        }

        public override void Execute(UserProgress progress)
        {
        }

        /// <summary>
        /// Compiled into callers only when SPIRIT_BUBBLES_CI is defined. The quest is looked up
        /// using the difficulty's enum name as the key.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        public void CI_Execute(UserProgress progress)
        {
            QuestProgress questProgress = progress.questProgress;
            SingleQuestProgress singleQuestProgress = questProgress.currentQuests[_difficulty.ToString()];
            singleQuestProgress.currentAmount = singleQuestProgress.quest.neededAmountX;
        }
    }
}
