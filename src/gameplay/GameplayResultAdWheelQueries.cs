/*
 * Decides whether the ad wheel may offer another video. All four checks must pass: fewer videos
 * today than config.maxAdsPerDay, the stored next reset time already passed in UTC, the video ad
 * service reporting OffersAvailable, and the device online.
 */
using fenlevio.application;

namespace fenlevio.gameplay {
	public static class GameplayResultAdWheelQueries {
		public static bool IsAbleToWatchAnAd(IGameplayResultAdWheelInventoryReadonly gameplayResultAdWheelInventory,
			GameplayResultAdWheelConfig config, IVideoAdsService videoAdsService, IReachabilityService reachabilityService, IDateTimeService dateTimeService) {
			var videosWatchedToday = gameplayResultAdWheelInventory.GetVideosWatchedToday();
			var isBelowDailyAdsLimit = videosWatchedToday < config.maxAdsPerDay;

			var now = dateTimeService.Now(DateTimeType.Utc);
			// Strict less-than, so a reset time exactly equal to now fails the check.
			var isPastNextResetTime = gameplayResultAdWheelInventory.GetNextDailyResetTime() < now;

			var state = videoAdsService.GetState();
			var isAnyOfferAvailable = state == VideoAdsService.State.OffersAvailable;

			var isOnline = reachabilityService.IsOnline;

			return isBelowDailyAdsLimit 
			       && isPastNextResetTime 
			       && isAnyOfferAvailable
			       && isOnline;
		}
	}
}
