/*
 * Refreshes video ads through RefreshVideoAdsCommand when the feature flag is on, fewer ads were
 * watched today than the configured daily maximum, and the next spin time has been reached.
 */
using fenlevio.application;
using fenlevio.foundation;
using fenlevio;

namespace fenlevio.city
{
	public class AdWheelRefreshVideoAdsCommand : BaseCommand
	{
		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected ConfigService _configService;
		[Inject] protected FeatureFlags _featureFlags;
		[Inject] protected IDateTimeService _dateTimeService;
		
		public void Execute()
		{
			var videosWatched = _userDataModel.GetInventory().GetAdWheelInventory().GetVideosWatchedToday();
			var maxVideos = _configService.GetConfig<AdWheelConfig>().maxAdsPerDay;
			var videosAdsAvailable = videosWatched < maxVideos;

			var now = _dateTimeService.Now(DateTimeType.Utc);
			var nextSpinTime = _userDataModel.GetInventory().GetAdWheelInventory().NextSpinTime();
			// This is true while the next spin is still in the future, and the refresh requires it
			// to be false.
			var nextSpinReady = now < nextSpinTime;

			if(_featureFlags.videoAds)
			{
				if (videosAdsAvailable && !nextSpinReady)
				{
					_commandFactory.Get<RefreshVideoAdsCommand>().Execute();
				}
			}
		}
	}
}
