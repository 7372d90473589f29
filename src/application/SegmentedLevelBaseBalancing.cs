/*
 * Maps a tier number to a fixed balancing offset.
 */
namespace fenlevio.application
{
	public static class SegmentedLevelBaseBalancing
	{
		private const int TIER_1_BALANCING = 0;
		private const int TIER_2_BALANCING = -4;
		private const int TIER_3_BALANCING = -8;

		/// <summary>
		/// Tier 1 or lower, including zero and negative values, gives 0, tier 2 gives -4, and any
		/// higher tier gives -8.
		/// </summary>
		public static int GetBalancingForTier(int tier)
		{
			if (tier <= 1)
				return TIER_1_BALANCING;
			else if (tier <= 2)
				return TIER_2_BALANCING;
			else //tier is 3 or higher
				return TIER_3_BALANCING;
		}
	}
}
