/*
 * Decides whether the ad wheel can be spun. It combines the player's unlock state, spin tickets,
 * cooldown and daily ad count with the ad service state and connectivity. Every query is static
 * and reads only the objects passed in.
 */
using System;
using fenlevio.application;

namespace fenlevio.city
{
    public static class AdWheelQueries
    {
        public static bool IsPossibleToWatchAnAd(UserDataModel userDataModel, ConfigService configService, IVideoAdsService videoAdsService, IReachabilityService reachabilityService, IDateTimeService dateTimeService)
        {
            DateTime now = dateTimeService.Now(DateTimeType.Utc);

            // Because && binds tighter than ||, this reads as unlocked and (ticket or (no cooldown
            // and can watch)). A spin ticket skips the cooldown, the daily limit and the online
            // check.
            return IsUnlocked(userDataModel) &&
                (HasASpinTicket(userDataModel) ||
                !IsCooldownActive(userDataModel, now) &&
                CanWatchMoreAdsTodayAndOnline(userDataModel, configService, videoAdsService, reachabilityService));
        }

        public static bool IsUnlocked(UserDataModel userDataModel)
        {
            return userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.AD_WHEEL);
        }

        public static bool IsCooldownActive(UserDataModel userDataModel, DateTime utcNow)
        {
            // The cooldown ends exactly at the next spin time, so a now equal to it counts as
            // inactive.
            return utcNow < userDataModel.GetInventory().GetAdWheelInventory().NextSpinTime();
        }

        public static bool HasASpinTicket(UserDataModel userDataModel)
        {
            return userDataModel.GetInventory().GetAdWheelInventory().GetSpinTickets() > 0;
        }

        public static bool CanWatchMoreAdsTodayAndOnline(UserDataModel userDataModel, ConfigService configService, IVideoAdsService videoAdsService, IReachabilityService reachabilityService)
        {
            // For example, with a maxAdsPerDay of 5 and 5 videos watched, the limit counts as
            // reached.
            bool wasAdLimitReached = userDataModel.GetInventory().GetAdWheelInventory().GetVideosWatchedToday() >= configService.GetConfig<AdWheelConfig>().maxAdsPerDay;

            VideoAdsService.State videoAdsServiceState = videoAdsService.GetState();

            // Warming up and refreshing count as able to serve an ad, alongside available offers;
            // every other state blocks it.
            bool canServeAnAd = videoAdsServiceState == VideoAdsService.State.WarmingUpMediation ||
                                videoAdsServiceState == VideoAdsService.State.RefreshingOffers ||
                                videoAdsServiceState == VideoAdsService.State.OffersAvailable;

            bool isOnline = reachabilityService.IsOnline;

            if (wasAdLimitReached || !canServeAnAd || !isOnline)
                return false;

            return true;
        }
    }
}
