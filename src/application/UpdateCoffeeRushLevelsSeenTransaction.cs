/*
 * Copies the coffee rush beaten-level count into its last-seen copy, which makes the two equal
 * until the count changes.
 */
namespace fenlevio.application
{
    public class UpdateCoffeeRushLevelsSeenTransaction : BaseProgressTransaction
    {
        public UpdateCoffeeRushLevelsSeenTransaction()
        {
        }

        public override void Execute(UserProgress progress)
        {
            var coffeeRushProgress = progress.coffeeRushProgress;
            coffeeRushProgress.lastSeenCoffeeRushBeatenLevelsProgress =
                coffeeRushProgress.coffeeRushBeatenLevels;
        }
    }
}
