/*
 * Video-ad panel for earning lives. It supplies the services it needs to the base panel behaviour
 * and decides whether another lives video may be watched today. Configure assigns the inherited
 * service fields, marks the panel configured and refreshes the UI once.
 */
namespace fenlevio.application
{
    public class LivesVideoPanelBehaviour : BaseVideoPanelBehaviour
    {
        private VideoAdsConfig _videoAdsConfig;
        private ILivesModelReadonly _livesInventory;
        private LivesConfig _livesConfig;

        public void Configure(IVideoAdsService videoAdsService, VideoAdsConfig videoAdsConfig, ILivesModelReadonly livesInventory, LivesConfig livesConfig, IReachabilityService reachabilityService, IVideoAdsInventoryReadonly videoAdsInventory)
        {
            _videoAdsService = videoAdsService;
            _videoAdsConfig = videoAdsConfig;
            _livesInventory = livesInventory;
            _livesConfig = livesConfig;
            _reachabilityService = reachabilityService;
            _videoAdsInventory = videoAdsInventory;

            _isConfigured = true;
            UpdateUI();
        }

        /// <summary>
        /// False when lives are already at maximum or the daily cap is used up. For example, with a
        /// cap of 3, 2 videos watched and 4 of 5 lives, this returns true. After a third video it
        /// returns false.
        /// </summary>
        protected override bool CanWatchMoreVideosToday()
        {
            bool maxLivesReached = _livesInventory.GetLives() >= _livesConfig.GetLivesMax(_livesInventory);
            int watchLimitPerDay = _videoAdsConfig.livesRefill.cap;
            int watchedVideoCount = _videoAdsInventory.GetLivesFromVideoAdsToday();

            return !maxLivesReached && watchedVideoCount < watchLimitPerDay;
        }
    }
}
