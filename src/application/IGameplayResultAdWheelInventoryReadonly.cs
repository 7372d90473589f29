/*
 * Declares the next daily reset time and the number of videos watched today for this ad wheel.
 */
using System;

namespace fenlevio.application
{
    public interface IGameplayResultAdWheelInventoryReadonly
    {
        DateTime GetNextDailyResetTime();
        int GetVideosWatchedToday();
    }
}
