/*
 * Read-only video ad caps: the next reset time and today's counts of lives and power-ups from ads.
 */
namespace fenlevio.application
{
    using System;

    public interface IVideoAdsInventoryReadonly
    {
        DateTime GetNextVideoAdCapsResetTime();
        int GetLivesFromVideoAdsToday();
        int GetPowerUpsFromVideoAdsToday();
    }
}
