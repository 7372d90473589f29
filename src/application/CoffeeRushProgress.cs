/*
 * Holds a player's progress in one coffee rush event as public serializable fields, exposes each
 * field through a read-only getter, and reconciles a local and a remote copy. Merge picks one
 * whole copy using a fixed chain of tie-breaks. It builds a new object only when both copies have
 * the same id, the same beaten levels and the same end time.
 */
using System;
using UnityEngine;

namespace fenlevio.application
{
	[Serializable]
	public class CoffeeRushProgress : ICoffeeRushProgress
	{
		public int coffeeRushId;
		public bool hasCoffeeRush;
		public DateTime timeOfCoffeeRushEnd;
		public DateTime timeOfCoffeeRushQualificationEnd;
		public bool hasClaimedQualificationReward;
		public int coffeeRushBeatenLevels;
		public int lastSeenCoffeeRushBeatenLevelsProgress;
		public bool isCoffeeRushAtRisk;

		public static CoffeeRushProgress Merge(CoffeeRushProgress localProgress, CoffeeRushProgress remoteProgress)
		{
			
			// A higher event id wins outright. For example, local id 4 against remote id 3 returns
			// the local object itself, even if the remote copy has more beaten levels. Both
			// arguments must be non-null, or reading the field throws.
			if (localProgress.coffeeRushId > remoteProgress.coffeeRushId)
			{
				return localProgress;
			}
			
			if (remoteProgress.coffeeRushId > localProgress.coffeeRushId)
			{
				return remoteProgress;
			}
			
			// Within the same event, the copy with more beaten levels wins. For example, 7 against
			// 5 returns the 7-level copy unchanged.
			if (localProgress.coffeeRushBeatenLevels > remoteProgress.coffeeRushBeatenLevels)
			{
				return localProgress;
			}

			if (remoteProgress.coffeeRushBeatenLevels > localProgress.coffeeRushBeatenLevels)
			{
				return remoteProgress;
			}

			// When beaten levels are equal, the copy whose event ends earlier is returned.
			if (localProgress.timeOfCoffeeRushEnd < remoteProgress.timeOfCoffeeRushEnd)
			{
				return localProgress;
			}

			if (remoteProgress.timeOfCoffeeRushEnd < localProgress.timeOfCoffeeRushEnd)
			{
				return remoteProgress;
			}
			
			// Only reached on full ties. The id is shared, and each flag is kept if either side set it.
			CoffeeRushProgress mergedProgress = new CoffeeRushProgress();
			mergedProgress.coffeeRushId = localProgress.coffeeRushId;
			mergedProgress.hasClaimedQualificationReward = localProgress.hasClaimedQualificationReward || remoteProgress.hasClaimedQualificationReward;
			mergedProgress.isCoffeeRushAtRisk = localProgress.isCoffeeRushAtRisk || remoteProgress.isCoffeeRushAtRisk;
			mergedProgress.hasCoffeeRush = localProgress.hasCoffeeRush || remoteProgress.hasCoffeeRush;
			// Here the end times and beaten levels already match, so these picks change only the
			// qualification end, where the later time is kept, and the last-seen counter, where
			// the higher value is kept.
			mergedProgress.timeOfCoffeeRushEnd = localProgress.timeOfCoffeeRushEnd > remoteProgress.timeOfCoffeeRushEnd
				? localProgress.timeOfCoffeeRushEnd
				: remoteProgress.timeOfCoffeeRushEnd;
			mergedProgress.timeOfCoffeeRushQualificationEnd =
				localProgress.timeOfCoffeeRushQualificationEnd >
				remoteProgress.timeOfCoffeeRushQualificationEnd
					? localProgress.timeOfCoffeeRushQualificationEnd
					: remoteProgress.timeOfCoffeeRushQualificationEnd;
			mergedProgress.coffeeRushBeatenLevels = Mathf.Max(localProgress.coffeeRushBeatenLevels,
				remoteProgress.coffeeRushBeatenLevels);
			mergedProgress.lastSeenCoffeeRushBeatenLevelsProgress =
				Mathf.Max(localProgress.lastSeenCoffeeRushBeatenLevelsProgress,
					remoteProgress.lastSeenCoffeeRushBeatenLevelsProgress);

			return mergedProgress;
		}

		public bool HasCoffeeRush()
		{
			return hasCoffeeRush;
		}

		public DateTime GetTimeOfCoffeeRushEnd()
		{
			return timeOfCoffeeRushEnd;
		}

		public DateTime GetTimeOfCoffeeRushQualificationEnd()
		{
			return timeOfCoffeeRushQualificationEnd;
		}

		public bool HasClaimedQualificationReward()
		{
			return hasClaimedQualificationReward;
		}

		public int GetCoffeRushBeatenLevels()
		{
			return coffeeRushBeatenLevels;
		}

		public int GetLastSeenBeatenLevels()
		{
			return lastSeenCoffeeRushBeatenLevelsProgress;
		}

		public bool IsCoffeRushAtRisk()
		{
			return isCoffeeRushAtRisk;
		}

		public int GetCoffeeRushId()
		{
			return coffeeRushId;
		}
	}
}
