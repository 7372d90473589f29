/*
 * Sets which city is current by overwriting the current city number in world progress; the number
 * is not checked against the unlocked cities.
 */
namespace fenlevio.application
{
    public class SetCurrentCityTransaction : BaseProgressTransaction
    {
        private readonly int _city;

        public SetCurrentCityTransaction(int city)
        {
            _city = city;
        }

        public override void Execute(UserProgress progress)
        {
            var worldProgress = progress.worldProgress;
            worldProgress.currentCity = _city;
        }
    }
}
