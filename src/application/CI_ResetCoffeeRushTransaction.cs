/*
 * Progress command for test builds that sets each coffee rush field back to an empty value: id 0,
 * flags false, end times DateTime.MinValue and level counts 0.
 */
using System;
using System.Diagnostics;

namespace fenlevio.application
{
    public class CI_ResetCoffeeRushTransaction : BaseProgressTransaction
    {
        public CI_ResetCoffeeRushTransaction()
        {
        }

        public override void Execute(UserProgress progress)
        {
        }

        /// <summary>
        /// Public and conditional, so callers compiled without SPIRIT_BUBBLES_CI skip the reset
        /// entirely. Execute itself leaves progress unchanged.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        public void CI_Execute(UserProgress progress)
        {
            CoffeeRushProgress coffeeRushProgress = progress.coffeeRushProgress;
            coffeeRushProgress.coffeeRushId = 0;
            coffeeRushProgress.hasCoffeeRush = false;
            coffeeRushProgress.timeOfCoffeeRushEnd = DateTime.MinValue;
            coffeeRushProgress.timeOfCoffeeRushQualificationEnd = DateTime.MinValue;
            coffeeRushProgress.hasClaimedQualificationReward = false;
            coffeeRushProgress.coffeeRushBeatenLevels = 0;
            coffeeRushProgress.lastSeenCoffeeRushBeatenLevelsProgress = 0;
            coffeeRushProgress.isCoffeeRushAtRisk = false;
        }
    }
}
