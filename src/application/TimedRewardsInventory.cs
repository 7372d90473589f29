using System;
using System.Collections.Generic;

namespace fenlevio.application {
	public class TimedRewardsInventory : ITimedRewardsInventoryReadonly {
		#region SerializedState
		/// <summary>
		/// Keys come from GetStorageKey and are compared ordinally, so case matters.
		/// </summary>
		public Dictionary<string, DateTime> rewardsEndTime = new Dictionary<string, DateTime>(StringComparer.Ordinal);
		#endregion

		#region ITimedRewardInventoryReadonlyImplementation
		public DateTime GetRewardEndTime (TimedRewardType rewardType)
		{
			string key = GetStorageKey (rewardType);
			DateTime endTime;
			if (!rewardsEndTime.TryGetValue (key, out endTime)){
				// DateTime.MinValue is used as a fallback, as this is not a valid DateTime to be used anywhere else, 
				// so it can be recognized in other places. If we would use 0 or something similar, that is actually a real time.
				return DateTime.MinValue; 
			}

			return endTime;
		}
		#endregion

		#region Utility
		/// <summary>
		/// The key is the enum member name. Renaming a member leaves end times stored under the old
		/// name unreachable, and lookups for the renamed type fall back to DateTime.MinValue.
		/// </summary>
		public static string GetStorageKey(TimedRewardType type) {
			return type.ToString ();
		}
		#endregion
	}
}
