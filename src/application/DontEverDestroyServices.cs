using UnityEngine;

namespace fenlevio.application
{
	/// <summary>
	/// The scene object holding the services that live for the whole run (device, store and
	/// social services); the application bootstrap binds each of them.
	/// </summary>
	public class DontEverDestroyServices : MonoBehaviour
	{
		public FrameRateService frameRateService;
		public TrackingService trackingService;
		public FacebookService facebookService;
		public AchievementsService achievementsService;
		public ImageCacheService imageCacheService;
		public ScreenService screenService;
		public PaymentService paymentService;
		public HelpshiftService helpshiftService;
		public PushNotificationsService pushNotificationsService;
		public SocialIdentityService socialIdentityService;
		public VideoAdsService videoAdsService;
		public NativeCrosslinkService nativeCrosslinkService;
		public CDNService cdnService;
		public GiftLinksService giftLinksService;
		public AdjustService adjustService;
		public SocialPushService socialPushService;

		private void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}
	}
}
