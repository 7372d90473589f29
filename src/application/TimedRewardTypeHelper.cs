/*
 * Maps the three booster timed rewards to booster types and back. None is the answer for every
 * other value in either direction. Double coins and double resources have no booster.
 */
using System.Collections.Generic;
using fenlevio.gameplay;

namespace fenlevio.application
{
	/// <summary>
	/// Timed rewards and the boosters they stand for: the magnet removes hinges, the bomb is the
	/// bomb rush.
	/// </summary>
	public static class TimedRewardTypeHelper
	{
		private static readonly List<TimedRewardType> _allTypes = new List<TimedRewardType>
		{
			TimedRewardType.BoosterMagnet,
			TimedRewardType.BoosterFireball,
			TimedRewardType.BoosterBomb,
			TimedRewardType.DoubleCoins,
			TimedRewardType.DoubleResources
		};

		/// <summary>
		/// Every timed reward, None left out.
		/// </summary>
		public static IEnumerable<TimedRewardType> GetAllTypes()
		{
			// The shared static list itself is returned, not a copy.
			return _allTypes;
		}

		public static bool IsBoosterTimedReward(TimedRewardType rewardType)
		{
			// For example, DoubleCoins maps to BoostType.None and so is not a booster reward.
			return GetBoostTypeFromRewardType(rewardType) != BoostType.None;
		}

		public static BoostType GetBoostTypeFromRewardType(TimedRewardType rewardType)
		{
			switch (rewardType)
			{
				case TimedRewardType.BoosterMagnet:
					return BoostType.RemoveHinge;
				case TimedRewardType.BoosterFireball:
					return BoostType.Fireball;
				case TimedRewardType.BoosterBomb:
					return BoostType.BombRush;
				default:
					return BoostType.None;
			}
		}

		public static TimedRewardType GetRewardTypeForBooster(BoostType boostType)
		{
			switch (boostType)
			{
				case BoostType.RemoveHinge:
					return TimedRewardType.BoosterMagnet;
				case BoostType.Fireball:
					return TimedRewardType.BoosterFireball;
				case BoostType.BombRush:
					return TimedRewardType.BoosterBomb;
				default:
					return TimedRewardType.None;
			}
		}
	}
}
