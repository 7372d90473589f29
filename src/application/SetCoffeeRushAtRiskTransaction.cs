/*
 * Flags the active coffee rush as at risk. LoseCoffeeRushTransaction clears this flag, and so does
 * starting a new rush.
 */
namespace fenlevio.application
{
    public class SetCoffeeRushAtRiskTransaction : BaseProgressTransaction
    {
        public SetCoffeeRushAtRiskTransaction()
        {
        }

        public override void Execute(UserProgress progress)
        {
            var coffeeRushProgress = progress.coffeeRushProgress;
            coffeeRushProgress.isCoffeeRushAtRisk = true;
        }
    }
}
