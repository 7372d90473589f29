/*
 * Sets the count of unlocked cities to a given number, overwriting it; UnlockNextCityTransaction
 * adds one instead.
 */
namespace fenlevio.application
{
    public class SetCitiesUnlockedTransaction : BaseProgressTransaction
    {
        private readonly int _city;

        public SetCitiesUnlockedTransaction(int city)
        {
            _city = city;
        }

        public override void Execute(UserProgress progress)
        {
            var worldProgress = progress.worldProgress;
            worldProgress.citiesUnlocked = _city;
        }
    }
}
