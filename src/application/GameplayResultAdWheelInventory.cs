/*
 * Holds how many videos were watched today and when that daily count resets.
 */
using System;

namespace fenlevio.application
{
	[Serializable]
	public class GameplayResultAdWheelInventory : IGameplayResultAdWheelInventoryReadonly
	{
		public int videosWatchedToday;
		public DateTime nextDailyResetTime;
		
		public DateTime GetNextDailyResetTime()
		{
			return nextDailyResetTime;
		}

		public int GetVideosWatchedToday()
		{
			return videosWatchedToday;
		}
	}
}
