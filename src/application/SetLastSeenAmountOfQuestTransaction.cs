/*
 * Copies the current amount of the quest of the given difficulty into its last-seen amount.
 */
namespace fenlevio.application
{
    public class SetLastSeenAmountOfQuestTransaction : BaseProgressTransaction
    {
        private readonly QuestDifficulty _difficulty;

        public SetLastSeenAmountOfQuestTransaction(QuestDifficulty difficulty)
        {
            _difficulty = difficulty;
        }

        public override void Execute(UserProgress progress)
        {
            var questProgress = progress.questProgress;

            // The quest is looked up by the difficulty's string name, the same key
            // RegisterQuestTransaction stores it under.
            var singleQuestProgress = questProgress.currentQuests[_difficulty.ToString()];
            singleQuestProgress.lastSeenAmount = singleQuestProgress.currentAmount;
        }
    }
}
