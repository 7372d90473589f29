/*
 * Ad wheel settings on top of BaseWheelConfig: a daily cap on ads and the length of the reset
 * period in hours.
 */
namespace fenlevio.application
{
    using System;

    [Serializable]
    public class GameplayResultAdWheelConfig : BaseWheelConfig
    {
        public int maxAdsPerDay = 5;
        public int dailyResetDurationInHours = 24;
    }
}
