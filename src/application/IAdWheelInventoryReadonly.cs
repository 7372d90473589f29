/*
 * Extends the wheel inventory read view with the daily reset time, the number of videos watched
 * today, jackpot counters and the last auto-open time. It also adds a check for two available
 * spins at a caller-supplied time.
 */
using System;

namespace fenlevio.application
{
    public interface IAdWheelInventoryReadonly : IWheelInventoryReadonly
    {
        DateTime NextDailyResetTime();
        int GetVideosWatchedToday();
        int GetJackpotBarCounter();
        int GetJackpotsWonCounter();
        DateTime GetLastAutoOpenTime();
        bool HasTwoSpinsAvailable(DateTime now);
    }
}
