/*
 * Counts one more beaten level during a coffee rush and clears the at risk flag; the count has no
 * upper bound here.
 */
namespace fenlevio.application
{
	using UnityEngine;
	
	public class IncrementCoffeeRushBeatenLevelsTransaction : BaseProgressTransaction
	{
		public IncrementCoffeeRushBeatenLevelsTransaction()
		{
		}
		
		public override void Execute( UserProgress progress )
		{
			var coffeeRushProgress = progress.coffeeRushProgress;
			coffeeRushProgress.coffeeRushBeatenLevels++;
			coffeeRushProgress.isCoffeeRushAtRisk = false;
		}
	}
}
