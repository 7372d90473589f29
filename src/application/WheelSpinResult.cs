/*
 * Holds the index a wheel spin landed on, its jackpot level and its jackpot rewards.
 */
using System.Collections.Generic;

namespace fenlevio.application
{
	public class WheelSpinResult
	{
		public int index;
		public int jackpotLevel;
		public List<RewardItemConfig> jackpotRewards;
	}
}
