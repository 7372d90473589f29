/*
 * Packs one round's results into a fixed six-slot int array, read back one slot per getter, and
 * checks whether the round falls in a level range and tier.
 */
using System;

namespace fenlevio.application
{
	[Serializable]
	public class RoundProgressEntry
	{
		/// <summary>
		/// The slot order is shots left, outcome, level, tier, extra shots bought, player age. Both
		/// constructors and all getters depend on this order.
		/// </summary>
		public int[] info;

		public RoundProgressEntry()
		{
			info = new int[6];
		}

		public RoundProgressEntry(int shotsLeft, TrackingRoundOutcome outcome, int level, int tier, int extraShotsBought, int playerAge)
		{
			info = new[] {shotsLeft, (int) outcome, level, tier, extraShotsBought, playerAge};
		}

		public int GetShotsLeft()
		{
			return info[0];
		}

		public TrackingRoundOutcome GetOutcome()
		{
			return (TrackingRoundOutcome) info[1];
		}

		public int GetLevel()
		{
			return info[2];
		}

		public int GetTier()
		{
			return info[3];
		}

		public int GetExtraShotsBought()
		{
			return info[4];
		}

		public int GetPlayerAge()
		{
			return info[5];
		}

		public bool IsInRange(int minLevel, int maxLevel, int tier)
		{
			return IsInRange(minLevel, maxLevel) && tier == GetTier();
		}

		public bool IsInRange(int minLevel, int maxLevel)
		{
			// Both bounds are inclusive, so a range of 3 to 5 matches levels 3, 4 and 5.
			return minLevel <= GetLevel() && GetLevel() <= maxLevel;
		}
	}
}
