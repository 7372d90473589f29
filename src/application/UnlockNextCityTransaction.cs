/*
 * Adds one to the count of unlocked cities, e.g. 2 becomes 3.
 */
namespace fenlevio.application
{
    public class UnlockNextCityTransaction : BaseProgressTransaction
    {
        public UnlockNextCityTransaction() { }

        public override void Execute(UserProgress progress)
        {
            var worldProgress = progress.worldProgress;
            worldProgress.citiesUnlocked = worldProgress.citiesUnlocked + 1;
        }
    }
}
