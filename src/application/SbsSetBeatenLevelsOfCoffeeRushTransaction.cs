/*
 * Sets the coffee rush beaten-level count to a given value, replacing it rather than adding to it,
 * and leaves its last-seen copy untouched.
 */
namespace fenlevio.application
{
    public class SbsSetBeatenLevelsOfCoffeeRushTransaction : BaseProgressTransaction
    {
        private readonly int _beatenLevels;

        public SbsSetBeatenLevelsOfCoffeeRushTransaction(int beatenLevels)
        {
            _beatenLevels = beatenLevels;
        }

        public override void Execute(UserProgress progress)
        {
            var coffeeRushProgress = progress.coffeeRushProgress;
            coffeeRushProgress.coffeeRushBeatenLevels = _beatenLevels;
        }
    }
}
