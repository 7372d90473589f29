namespace fenlevio.application
{
	/// <summary>
	/// Groups of reward item types.
	/// </summary>
	public static class RewardItemTypeExtensions
	{
		/// <summary>
		/// A collection card of some rarity (Collectable*).
		/// </summary>
		public static bool IsCollectable(this RewardItemType type)
		{
			return type >= RewardItemType.CollectableCommon && type <= RewardItemType.CollectableAtLeastLegendary;
		}

		/// <summary>
		/// A reward that runs for a time (TimedReward*).
		/// </summary>
		public static bool IsTimedRewardType(this RewardItemType type)
		{
			return type >= RewardItemType.TimedRewardBoosterMagnet && type <= RewardItemType.TimedRewardDoubleResource;
		}
	}
}
