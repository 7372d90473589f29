/*
 * Boots the application once, from Unity's Awake on a scene object that persists across scene
 * loads. It creates an ApplicationContext and fills its injector with new models,
 * inspector-assigned configs and engines, newly constructed services and services taken from a
 * DontEverDestroyServices object in the scene, then starts the context. Scene objects not built by
 * the injector are injected afterwards. LaunchApplication resolves services from the same
 * injector, initializes them in a fixed order and finally dispatches the application launch
 * signal. Every binding is made before context.Start() and the Inject calls, so whatever those
 * resolve is already registered.
 */
using System.Timers;
using UnityEngine;
using fenlevio.applicationlauncher;
using fenlevio.city.config;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.application {
	public class ApplicationContextBootstrap : ContextView {
		/// <summary>
		/// Scene references set in the Unity inspector; Awake binds or injects them without null
		/// checks, so each must be assigned.
		/// </summary>
		public CoroutineRunner coroutineRunner;

		public ApplicationRoot applicationRoot;
		public FeatureFlagsContainer featureFlagsContainer;
		public ApplicationServicesHolder applicationServicesHolder;

		/// <summary>
		/// Unity's Header attribute only groups the following fields under a caption in the
		/// inspector.
		/// </summary>
		[Header("Description configs")]
		public ResourceDescriptionConfig resourceDescriptions;
		public CoinsShopDescriptionsConfig coinsShopDescriptions;
		public BoostDescriptionConfig boostDescriptions;
		public DailyChallengeItemDescriptionsConfig dailyChallengeItemDescriptions;
		public CharacterDescriptionsConfig characterDescriptionsConfig;
		public TimedRewardDescriptionConfig timedRewardDescriptionConfig;



		[Header("Engines")]
		public TimerServiceEngine timerServiceEngine;
		public AudioEngine audioEngine;
		public BlockInputEngine blockInputEngine;
		public LocalNotificationServiceEngine localNotificationServiceEngine;
		public AssetCacheEngine assetCacheEngine;

		[Header("Services")]
		public LeagueService leagueService;

		/// <summary>
		/// Everything from building the context to dispatching the launch signal happens
		/// synchronously inside this call.
		/// </summary>
		private void Awake() {
			// Keeps this component's GameObject alive across scene loads.
			DontDestroyOnLoad(this);
			
			ApplicationContext applicationContext = new ApplicationContext(this);
			ApplicationContext context = applicationContext;
			Injector injector = applicationContext.injector;
			
			// The context binds itself so injected objects can receive it; each Bind below
			// registers one instance under the type given in angle brackets.
			injector.Bind<ApplicationContext>(applicationContext);
			injector.Bind<ApplicationSignals>(new ApplicationSignals());
			injector.Bind<UserDataModel>(new UserDataModel());
			injector.Bind<CommandBucketModel>(new CommandBucketModel());
			injector.Bind<ContextModel>(new ContextModel());
			injector.Bind<FacebookModel>(new FacebookModel());
			injector.Bind<LoadingScreenModel>(new LoadingScreenModel());
			injector.Bind<TimedEventsContentModel>(new TimedEventsContentModel());
			injector.Bind<CoffeeRushModel>(new CoffeeRushModel());
			injector.Bind<QuestModel>(new QuestModel());
			
			injector.Bind<IResourceDescriptionConfig>(resourceDescriptions);
			injector.Bind<ICoinsShopDescriptionsConfig>(coinsShopDescriptions);
			injector.Bind<IBoostDescriptionConfig>(boostDescriptions);
			injector.Bind<IDailyChallengeItemDescriptionsConfig>(dailyChallengeItemDescriptions);
			injector.Bind<ICharacterDescriptionsConfig>(characterDescriptionsConfig);
			injector.Bind<ITimedRewardDescriptionConfig>(timedRewardDescriptionConfig);
			
			// Requires a DontEverDestroyServices object in a loaded scene: FindObjectOfType
			// returns null otherwise, and the member accesses below would throw. Services read
			// from it are that object's existing references, not new objects.
			DontEverDestroyServices dontEverDestroyServices = FindObjectOfType<DontEverDestroyServices>();
			
			injector.Bind<IFrameRateService>(dontEverDestroyServices.frameRateService);
			injector.Bind<ITrackingService>(dontEverDestroyServices.trackingService);
			injector.Bind<ApplicationTrackingParameterProvider>(new ApplicationTrackingParameterProvider());
			injector.Bind<IFacebookService>(dontEverDestroyServices.facebookService);
			injector.Bind<ILifeRequestsService>(new LifeRequestsService());
			injector.Bind<IAchievementsService>(dontEverDestroyServices.achievementsService);
			injector.Bind<IImageCacheService>(dontEverDestroyServices.imageCacheService);
			injector.Bind<IScreenService>(dontEverDestroyServices.screenService);
			
			injector.Bind<ICoroutineRunner>(coroutineRunner);
			injector.Bind<FeatureFlags>(featureFlagsContainer.featureFlags);
			injector.Bind<ApplicationServicesHolder>(applicationServicesHolder);
			injector.Bind<ITimerServiceEngine>(timerServiceEngine);
			injector.Bind<IAudioEngine>(audioEngine);
			injector.Bind<ILocalNotificationServiceEngine>(localNotificationServiceEngine);
			injector.Bind<IBlockInputEngine>(blockInputEngine);
			injector.Bind<IAssetCacheEngine>(assetCacheEngine);

			injector.Bind<ConfigService>(new ConfigService());
			injector.Bind<ILocalUserDataService>(new LocalUserDataService());
			injector.Bind<RemoteUserDataService>(new RemoteUserDataService());
			injector.Bind<LocalCommandBucketService>(new LocalCommandBucketService());
			injector.Bind<RemoteCommandBucketService>(new RemoteCommandBucketService());
			injector.Bind<ContentService>(new ContentService());
			
			injector.Bind<IUserSettingsService>(new UserSettingsService());
			injector.Bind<IReachabilityService>(new ReachabilityService());
			injector.Bind<IDateTimeService>(new DateTimeService());
			injector.Bind<ITimedEventsService>(new TimedEventsService());
			// Unlike its neighbours, the league service comes from an inspector field rather than
			// being constructed here.
			injector.Bind<ILeagueService>(leagueService);
			injector.Bind<IRawContentService>(new RawContentService());
			injector.Bind<ITimedRewardService>(new TimedRewardService());
			injector.Bind<IDailyRewardsService>(new DailyRewardsService());
			injector.Bind<IAndroidFirebaseService>(new AndroidFirebaseService());
			injector.Bind<IPaymentService>(dontEverDestroyServices.paymentService);
			injector.Bind<IPaymentServiceListener>(new PaymentServiceListener());
			injector.Bind<IHelpshiftService>(dontEverDestroyServices.helpshiftService);
			injector.Bind<IPushNotificationsService>(dontEverDestroyServices.pushNotificationsService);
			injector.Bind<ISocialIdentityService>(dontEverDestroyServices.socialIdentityService);
			VideoAdsService videoAdsService = dontEverDestroyServices.videoAdsService;
			injector.Bind<IVideoAdsService>(videoAdsService);
			injector.Bind<INativeCrosslinkService>(dontEverDestroyServices.nativeCrosslinkService);
			injector.Bind<ICDNService>(dontEverDestroyServices.cdnService);
			injector.Bind<IGiftLinksService>(dontEverDestroyServices.giftLinksService);
			injector.Bind<IAdjustService>(dontEverDestroyServices.adjustService);
			injector.Bind<ISocialPushService>(dontEverDestroyServices.socialPushService);
			
			injector.Bind<DailyDealQueries>(new DailyDealQueries());
			injector.Bind<QuestSignals>(new QuestSignals());

			// With no explicit type argument, C# infers it from the variable's declared type, so
			// this binds under IQuestQueries, not QuestQueries.
			IQuestQueries questQueries = new QuestQueries();
			injector.Bind(questQueries);
			injector.Bind<ICollectionsQueries>(new CollectionsQueries());
			
			context.Start();

			// These objects exist in the scene rather than being created by the injector, so their
			// dependencies are filled in explicitly after the context has started.
			injector.Inject(applicationRoot);
			injector.Inject(featureFlagsContainer.featureFlags);
			injector.Inject(applicationServicesHolder);
			
			// OnPostConstruct is called by hand here, after injection, so it can rely on injected
			// fields.
			applicationRoot.OnPostConstruct();
			LaunchApplication(injector);
		}

		/// <summary>
		/// Resolves services from the injector and initializes them one after another; the Init
		/// calls run in the order written, with config first and the launch signal last, after
		/// every service has been initialized.
		/// </summary>
		private void LaunchApplication(Injector injector) {
			ConfigService configService = injector.GetInstance<ConfigService>();
			configService.Init();

			IHelpshiftService helpshiftService = injector.GetInstance<IHelpshiftService>();
			helpshiftService.Init();
			
			IPushNotificationsService pushNotificationsService = injector.GetInstance<IPushNotificationsService>();
			pushNotificationsService.Init();
			
			ILocalUserDataService localUserDataService = injector.GetInstance<ILocalUserDataService>(); 
			localUserDataService.Init();
			RemoteUserDataService remoteUserDataService = injector.GetInstance<RemoteUserDataService>(); 
			remoteUserDataService.Init();
			LocalCommandBucketService localCommandBucketService = injector.GetInstance<LocalCommandBucketService>(); 
			localCommandBucketService.Init();
			RemoteCommandBucketService remoteCommandBucketService = injector.GetInstance<RemoteCommandBucketService>();
			remoteCommandBucketService.Init();
			
			ContentService contentService = injector.GetInstance<ContentService>(); 
			contentService.Init();

			IUserSettingsService userSettingsService = injector.GetInstance<IUserSettingsService>();
			userSettingsService.Init();

			ISocialIdentityService socialIdentityService = injector.GetInstance<ISocialIdentityService>();
			socialIdentityService.Initialize();

			ISocialPushService socialPushService = injector.GetInstance<ISocialPushService>();
			socialPushService.Init();

			// Found again rather than passed in; the gift links service gets the tracking service
			// directly as its Init argument.
			DontEverDestroyServices dontEverDestroyServices = FindObjectOfType<DontEverDestroyServices>();
			dontEverDestroyServices.giftLinksService.Init(dontEverDestroyServices.trackingService);
			
			// Gives the LocalHistory singleton its date-time service before starting the session,
			// then saves the history.
			LocalHistory.Instance.SetDateTimeService(injector.GetInstance<IDateTimeService>());
			LocalHistory.Instance.OnStartSession();
			LocalHistory.Save();
			
			// Dispatched last, so anything listening on the launch signal runs after all the Init
			// calls above.
			ApplicationSignals applicationSignals = injector.GetInstance<ApplicationSignals>();
			applicationSignals.applicationLaunchSignal.Dispatch();
		}
	}
}
