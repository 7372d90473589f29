/*
 * Sets the quest progress flag recording that the first quest info has been opened automatically.
 */
namespace fenlevio.application
{
    public class SetHasSeenFirstQuestInfoAutoOpen : BaseProgressTransaction
    {
        public SetHasSeenFirstQuestInfoAutoOpen() {}

        public override void Execute(UserProgress progress)
        {
            var questProgress = progress.questProgress;

            questProgress.hasSeenFirstQuestInfoAutoOpen = true;
        }
    }
}
