/*
 * Adds a collected amount to the quest jackpot progress.
 */
namespace fenlevio.application
{
    public class QuestCollectibleTransaction : BaseProgressTransaction
    {
        private readonly int _amount;

        public QuestCollectibleTransaction(int amount)
        {
            _amount = amount;
        }

        public override void Execute(UserProgress progress)
        {
            var questProgress = progress.questProgress;

            // The amount is added as given, so 10 plus 4 gives 14, and a negative amount lowers
            // the total.
            questProgress.currentAmountForJackpot += _amount;
        }
    }
}
