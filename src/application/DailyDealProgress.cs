/*
 * Records when daily deals were bought and seen, how many city visits were counted, and each deal
 * purchase, and merges a local and a remote copy. Merge builds a new object from the later of each
 * timestamp, the larger visit count and the union of purchases without duplicates.
 * GetDailyDealPurchase looks up a purchase by product id.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application
{
	[Serializable]
	public class DailyDealProgress : IDailyDealProgressReadonly
	{
		public DateTime lastTimeOfPurchase;
		public DateTime lastTimeDailyDealSeen;
		public DateTime lastTimeDailyDealPopupSeen;
		public DateTime lastTimeIncrementedCityVisits;
		public int cityVisits;		
		public List<DailyDealPurchase> dailyDealPurchases = new List<DailyDealPurchase>();

		public static DailyDealProgress Merge(DailyDealProgress localProgress, DailyDealProgress remoteProgress)
		{
			DailyDealProgress mergedDailyDealProgress = new DailyDealProgress();

			mergedDailyDealProgress.lastTimeOfPurchase = localProgress.lastTimeOfPurchase > remoteProgress.lastTimeOfPurchase
				? localProgress.lastTimeOfPurchase
				: remoteProgress.lastTimeOfPurchase;

			mergedDailyDealProgress.lastTimeDailyDealSeen = localProgress.lastTimeDailyDealSeen > remoteProgress.lastTimeDailyDealSeen
				? localProgress.lastTimeDailyDealSeen
				: remoteProgress.lastTimeDailyDealSeen;

			mergedDailyDealProgress.lastTimeDailyDealPopupSeen = localProgress.lastTimeDailyDealPopupSeen > remoteProgress.lastTimeDailyDealPopupSeen
				? localProgress.lastTimeDailyDealPopupSeen
				: remoteProgress.lastTimeDailyDealPopupSeen;
			
			mergedDailyDealProgress.lastTimeIncrementedCityVisits = localProgress.lastTimeIncrementedCityVisits > remoteProgress.lastTimeIncrementedCityVisits
				? localProgress.lastTimeIncrementedCityVisits
				: remoteProgress.lastTimeIncrementedCityVisits;
			
			// The larger count wins. On a tie the local value is kept, which is the same number.
			mergedDailyDealProgress.cityVisits = localProgress.cityVisits < remoteProgress.cityVisits
				? remoteProgress.cityVisits
				: localProgress.cityVisits;
			
			// Distinct finds duplicates with the default equality comparer for DailyDealPurchase.
			// If either list is null, the other list is kept as is.
			mergedDailyDealProgress.dailyDealPurchases = CollectionsMergeHelper.MergeWithoutDuplicates(localProgress.dailyDealPurchases, remoteProgress.dailyDealPurchases);

			return mergedDailyDealProgress;
		}

		public DateTime GetLastTimeOfPurchase()
		{
			return lastTimeOfPurchase;
		}

		public DateTime GetLastTimeDailyDealSeen()
		{
			return lastTimeDailyDealSeen;
		}

		public DateTime GetLastTimeDailyDealPopupSeen()
		{
			return lastTimeDailyDealPopupSeen;
		}

		public int GetCountCityVisits()
		{
			return cityVisits;
		}

		public DailyDealPurchase GetDailyDealPurchase(string productId)
		{
			// When several purchases share a product id, FindLast returns the one latest in list
			// order. A miss logs an error and returns null, so callers must check for null.
			DailyDealPurchase result =
				dailyDealPurchases.FindLast(d => d.productId == productId);

			if (result == null)
			{
				SBDebug.LogError("Unable to find daily deal transaction with productId: " + productId);
			}

			return result;
		}
	}
}
