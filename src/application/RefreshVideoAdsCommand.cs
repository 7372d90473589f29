/*
 * Refreshes video ad offers through the injected service, but only while the video ads feature
 * flag is on.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class RefreshVideoAdsCommand : BaseCommand
    {
        [Inject]
        protected FeatureFlags _featureFlags;

        [Inject]
        protected IVideoAdsService _videoAdsService;

        public void Execute()
        {
            if (_featureFlags.videoAds)
            {
                var state = _videoAdsService.GetState();
                // Skips the call when offers are already available or a refresh is running, so
                // executing again does not request another refresh.
                if (state != VideoAdsService.State.OffersAvailable &&
                    state != VideoAdsService.State.RefreshingOffers)
                {
                    _videoAdsService.Refresh(false);
                }
            }
        }
    }
}
