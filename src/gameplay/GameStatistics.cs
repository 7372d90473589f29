/*
 * Holds one level's counters in three nested groups reachable through public fields. Boost
 * counters are changed per boost type through the BoostStatistics Add methods, while the coin and
 * video-ad values are plain fields written directly. AddToTrackingParameters flattens every group
 * into a string-keyed dictionary.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Boost, coin and video-ad counters of one level, written under the
	/// TrackingConstants.GameStatistics keys.
	/// </summary>
	public class GameStatistics
	{
		/// <summary>
		/// Sent through ToString, so the tracked value is the member name, for example
		/// "CoffeeRush".
		/// </summary>
		public enum FreeBoostOrigin
		{
			CoffeeRush,
			CoffeeBreak
		}

		public class BoostStatistics
		{
			/// <summary>
			/// Raised by AddBoughtBoost by the given amount, which is added as it is, so a negative
			/// amount lowers the count.
			/// </summary>
			public int removeHingeBoostsBought;
			public int fireballBoostsBought;
			public int bombRushBoostsBought;

			/// <summary>
			/// These include free uses, because AddUsedFreeBoost goes through AddUsedBoost.
			/// </summary>
			public int removeHingeBoostsUsed;
			public int fireballBoostsUsed;
			public int bombRushBoostsUsed;

			/// <summary>
			/// A subset of the used counters above; each free use raises both.
			/// </summary>
			public int removeHingeFreeBoostsUsed;
			public int fireballFreeBoostsUsed;
			public int bombRushFreeBoostsUsed;

			/// <summary>
			/// Where the last free boost of each type came from; absent when none was used.
			/// </summary>
			public readonly Dictionary<BoostType, FreeBoostOrigin> freeBoostOrigins = new Dictionary<BoostType, FreeBoostOrigin>();

			public void AddBoughtBoost(BoostType boostType, int amount)
			{
				// Only these three types are counted; any other value, such as None, changes
				// nothing.
				switch (boostType)
				{
					case BoostType.RemoveHinge:
						removeHingeBoostsBought += amount;
						break;
					case BoostType.Fireball:
						fireballBoostsBought += amount;
						break;
					case BoostType.BombRush:
						bombRushBoostsBought += amount;
						break;
				}
			}

			public void AddUsedBoost(BoostType boostType)
			{
				switch (boostType)
				{
					case BoostType.RemoveHinge:
						removeHingeBoostsUsed++;
						break;
					case BoostType.Fireball:
						fireballBoostsUsed++;
						break;
					case BoostType.BombRush:
						bombRushBoostsUsed++;
						break;
				}
			}

			/// <summary>
			/// A free boost also counts as a used boost.
			/// </summary>
			public void AddUsedFreeBoost(BoostType boostType, FreeBoostOrigin origin)
			{
				// Example: one free fireball use leaves fireballBoostsUsed and
				// fireballFreeBoostsUsed at 1 each.
				AddUsedBoost(boostType);
				switch (boostType)
				{
					case BoostType.RemoveHinge:
						removeHingeFreeBoostsUsed++;
						break;
					case BoostType.Fireball:
						fireballFreeBoostsUsed++;
						break;
					case BoostType.BombRush:
						bombRushFreeBoostsUsed++;
						break;
				}

				// The indexer overwrites, so only the latest origin per type is kept; this line
				// runs for any type, even one the switch ignored.
				freeBoostOrigins[boostType] = origin;
			}
		}

		public class CoinsStatistics
		{
			public int coinsSpent;
		}

		public class VideoAdsStatistics
		{
			public bool wasWatchVideoToPowerUpVisible;
			public bool wasWatchVideoToPowerUpWatchable;
		}

		/// <summary>
		/// These fields are public and writable, so replacing one object discards its counters.
		/// </summary>
		public BoostStatistics boostStatistics = new BoostStatistics();
		public CoinsStatistics coinsStatistics = new CoinsStatistics();
		public VideoAdsStatistics videoAds = new VideoAdsStatistics();

		/// <summary>
		/// Booleans are sent as 1 or 0; a free-boost origin is sent only for a type that was used
		/// for free.
		/// </summary>
		public void AddToTrackingParameters(Dictionary<string, object> data)
		{
			// Indexer assignment overwrites keys already present in data instead of throwing as
			// Add would.
			data[TrackingConstants.GameStatistics.BOOST_REMOVE_HINGE_BOUGHT] = boostStatistics.removeHingeBoostsBought;
			data[TrackingConstants.GameStatistics.BOOST_REMOVE_HINGE_USED] = boostStatistics.removeHingeBoostsUsed;
			data[TrackingConstants.GameStatistics.BOOST_FIREBALL_BOUGHT] = boostStatistics.fireballBoostsBought;
			data[TrackingConstants.GameStatistics.BOOST_FIREBALL_USED] = boostStatistics.fireballBoostsUsed;
			data[TrackingConstants.GameStatistics.BOOST_BOMB_RUSH_BOUGHT] = boostStatistics.bombRushBoostsBought;
			data[TrackingConstants.GameStatistics.BOOST_BOMB_RUSH_USED] = boostStatistics.bombRushBoostsUsed;
			data[TrackingConstants.GameStatistics.COINS_SPENT] = coinsStatistics.coinsSpent;
			data[TrackingConstants.GameStatistics.POWERUP_VIDEO_VISIBLE] = videoAds.wasWatchVideoToPowerUpVisible ? 1 : 0;
			data[TrackingConstants.GameStatistics.POWERUP_VIDEO_WATCHABLE] = videoAds.wasWatchVideoToPowerUpWatchable ? 1 : 0;
			data[TrackingConstants.GameStatistics.FREE_BOOST_REMOVE_HINGE] = boostStatistics.removeHingeFreeBoostsUsed;
			data[TrackingConstants.GameStatistics.FREE_BOOST_FIREBALL] = boostStatistics.fireballFreeBoostsUsed;
			data[TrackingConstants.GameStatistics.FREE_BOOST_BOMB_RUSH] = boostStatistics.bombRushFreeBoostsUsed;

			// One variable is reused; each TryGetValue overwrites it before it is read.
			FreeBoostOrigin origin;
			// A type with no recorded origin adds no origin key to data.
			if (boostStatistics.freeBoostOrigins.TryGetValue(BoostType.RemoveHinge, out origin))
			{
				data[TrackingConstants.GameStatistics.FREE_BOOST_REMOVE_HINGE_ORIGIN] = origin.ToString();
			}

			if (boostStatistics.freeBoostOrigins.TryGetValue(BoostType.Fireball, out origin))
			{
				data[TrackingConstants.GameStatistics.FREE_BOOST_FIREBALL_ORIGIN] = origin.ToString();
			}

			if (boostStatistics.freeBoostOrigins.TryGetValue(BoostType.BombRush, out origin))
			{
				data[TrackingConstants.GameStatistics.FREE_BOOST_BOMB_RUSH_ORIGIN] = origin.ToString();
			}
		}
	}
}
