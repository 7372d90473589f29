/*
 * Drives the city screen's HUD buttons: their visibility, their setup data and their click
 * handling. OnPostConstruct hooks each button's click or pressed signal and the city and
 * application signals. Clicks either dispatch a CitySignals fromUI signal or run a command from
 * the CommandFactory. Visibility and per-button data are set once user data is available, in
 * SetupAfterUserDataSync; the city signals can re-run some of these initialisers later. The
 * _isSetup flag keeps save signals from refreshing the central play button before that setup has
 * run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using fenlevio.application;
using fenlevio.foundation;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using TMPro;

namespace fenlevio.city
{
	public class CityUIRoot : SceneRoot
	{
		[Inject]
		protected IHelpshiftService			_helpshiftService;
		[Inject]
		protected FeatureFlags				_featureFlags;
		[Inject]
		protected UserDataModel				_userDataModel;
		[Inject]
		protected ConfigService 			_configService;
		[Inject]
		protected IVideoAdsService			_videoAdService;
		[Inject]
		protected CommandFactory			_commandFactory;
		[Inject]
		protected CitySignals 				_citySignals;
		[Inject]
		protected IReachabilityService		_reachabilityService;
		[Inject]
		protected IFacebookService 			_facebookService;
		[Inject]
		protected ILifeRequestsService 		_lifeRequestsService;
		[Inject]
		protected MissionsModel 			_missionsModel;
		[Inject]
		protected ITimedEventsService 		_timedEventsService;
		[Inject]
		protected TimedEventsContentModel 	_timedEventsContentModel;
		[Inject]
		protected ContentService			_contentService;
		[Inject]
		protected IDateTimeService 			_dateTimeService;
		[Inject]
		protected INativeCrosslinkService 	_nativeCrosslinkService;
		[Inject]
		protected ApplicationSignals		_applicationSignals;
		[Inject]
		protected DailyDealQueries			_dailyDealQueries;
		[Inject]
		protected IQuestCityQueries			_questCityQueries;
		[Inject]
		protected ICollectionsQueries		_collectionsQueries;
		
		public Camera						uiCamera;
		public Button 						settingsButton;
		public Button						worldButton;
		public Button 						debugOptionsButton;
		public Button						questsButton;
		public Image						debugOptionsButtonBackground;
		public TextMeshProUGUI				debugOptionsButtonText;
		public ShopCityUIButton				shopButton;
		public LifeRequestInboxCityUIButtonBehaviour					inboxButton;
		public Button						missionsButton;
		public HelpshiftNotificationBadge	helpshiftNotificationBadge;
		public AdWheelCityUIButton			adWheelButton;
		public MissionsNotificationBadge 	missionsNotificationBadge;
		/// <summary>
		/// Template button: InitTimedEventButton keeps it inactive and shows clones of it, one per
		/// displayed event.
		/// </summary>
		public TimedEventUIButton			timedEventButton;
		public CharacterCustomizationUIButton 				characterCustomizationButton;
		public NativeCrosslinkButton		nativeCrosslinkButton;
		public CentralPlayButtonBehaviour	centralPlayButton;
		public PiggyBankButton				piggyBankButton;
		public QuestNotificationBadge		questsBadge;
		public CollectionsButton			collectionsButton;

		/// <summary>
		/// Set only at the end of SetupAfterUserDataSync; HandleUserDataSavedSignal checks it
		/// before touching the central play button.
		/// </summary>
		private bool _isSetup;
		/// <summary>
		/// Maps a timed event id to its cloned button, so GetTimedEventButtonScreenPosition can
		/// locate the button for an event.
		/// </summary>
		private readonly Dictionary<string, TimedEventUIButton> _timedEventIdToEventUiButtons = new Dictionary<string, TimedEventUIButton>();

		public override void OnPostConstruct()
		{
			settingsButton.AddClickListener(HandleSettingsButtonPressed);
			debugOptionsButton.AddClickListener (HandleDebugOptionsPressed);
			worldButton.AddClickListener (HandleWorldButtonPressed);
			shopButton.pressedSignal.AddListener (HandleShopButtonPressed);
			adWheelButton.pressedSignal.AddListener(HandleAdWheelButtonPressed);
			inboxButton.buttonSignal.AddListener(HandleInboxButtonPressed);
			missionsButton.AddClickListener(HandleMissionsButtonPressed);
			characterCustomizationButton.pressedSignal.AddListener(HandleCharacterCustomizationButtonPressed);
			piggyBankButton.pressedSignal.AddListener(HandlePiggyBankButtonPressed);
			collectionsButton.pressedSignal.AddListener(HandleCollectionsButtonPressed);

			// The quests click handler and badge are wired only when the quests flag is on.
			// UpdateQuestsButton still toggles the button's visibility from HasQuests regardless
			// of the flag.
			if (_featureFlags.quests)
			{
				questsButton.AddClickListener(HandleQuestsButtonPressed);
				questsBadge.Setup(_questCityQueries);
			}
			
			// Outside the CI environment the debug options button is hidden, though its click
			// listener is still registered above.
			if(SbsEnvironment.CurrentEnvironment != SbsEnvironment.Environment.CI)
				debugOptionsButton.gameObject.SetActive(false);
			helpshiftNotificationBadge.Setup (_helpshiftService);
			uiCamera.depth = UICameraDepthHelper.GetUICameraDepthViaSceneRoot (this);
			
			// The ad wheel and missions initialisers are also reachable through these signals, so
			// their visibility can be recomputed after the initial setup, for example once an
			// unlock changes.
			_citySignals.toUI.setWorldHubButtonEnabledSignal.AddListener(HandleSetWorldHubButtonEnabled);
			_citySignals.toUI.initAdWheelButtonSignal.AddListener (InitAdWheelButton);
			_citySignals.toUI.initMissionsButtonSignal.AddListener(InitMissionsButton);
			_citySignals.toUI.updateShopButtonSignal.AddListener(HandleUpdateShopButton);
			// Both inventory and progress saves share one handler, which refreshes the central
			// play button's visuals.
			_applicationSignals.userInventorySavedSignal.AddListener(HandleUserDataSavedSignal);
			_applicationSignals.userProgressSavedSignal.AddListener(HandleUserDataSavedSignal);
		}

		protected override void HandleDestroy()
		{
			base.HandleDestroy();
			// Only the application-signal listeners are removed here, after the base cleanup.
			_applicationSignals.userInventorySavedSignal.RemoveListener(HandleUserDataSavedSignal);
			_applicationSignals.userProgressSavedSignal.RemoveListener(HandleUserDataSavedSignal);
		}
		
		/// <summary>
		/// Must run after user data is synced, because most initialisers read progress from
		/// _userDataModel. _isSetup is set last, so saves arriving during setup do not update the
		/// central play button.
		/// </summary>
		public void SetupAfterUserDataSync()
		{
			InitAdWheelButton ();
			InitInboxButton();
			InitMissionsButton();
			InitTimedEventButton ();
			InitCharacterCustomizationButton();
			InitNativeFlyInButton();
			InitCentralPlayButton();
			UpdatePiggyBankButton();
			UpdateQuestsButton();
			InitCollectionsButton();
			InitShopButton();
			_isSetup = true;
		}

		private void HandleSettingsButtonPressed()
		{
			_citySignals.fromUI.settingsButtonPressedSignal.Dispatch ();
		}
		
		private void InitShopButton()
		{
			shopButton.Setup(_userDataModel, _dateTimeService, _dailyDealQueries);
		}

		private void HandleShopButtonPressed()
		{
			_citySignals.fromUI.shopButtonPressedSignal.Dispatch ();
		}
		private void HandleUpdateShopButton()
		{
			shopButton.UpdateNotificationBadgeVisibility();
		}

		private void HandleSetWorldHubButtonEnabled(bool isEnabled)
		{
			worldButton.gameObject.SetActive(isEnabled);
		}

		private void HandleWorldButtonPressed()
		{
			_citySignals.fromUI.worldButtonPressedSignal.Dispatch ();
		}
		
		/// <summary>
		/// Activates the button and shows it with the action type the calculate command currently
		/// returns.
		/// </summary>
		public void ShowCentralPlayButton()
		{
			centralPlayButton.gameObject.SetActive(true);
			centralPlayButton.Show(CalculateCurrentCentralPlayButtonActionType());
		}

		public Coroutine PlayCentralPlayButtonTutorial(string textKey)
		{
			return StartCoroutine(CentralPlayButtonFirstTutorialRoutine(textKey));
		}
		
		/// <summary>
		/// Shows the central play button, then highlights it with a character speech prompt for
		/// textKey.
		/// </summary>
		private IEnumerator CentralPlayButtonFirstTutorialRoutine(string textKey)
		{
			ShowCentralPlayButton();

			// Waiting until the button is shown means the highlight is built from the button's
			// RectTransform only after its show step has finished.
			yield return centralPlayButton.WaitUntilShown();
		
			// Circular highlight sized at 1.1 of the button's screen rect, with the raccoon
			// speaking textKey in the middle panel and a hand set up at 45.
			HighlightAreaRoot.Data highlightData = new HighlightAreaRoot.Data()
				.SetupHighlightArea(new ScreenRectCameraHighlightAreaProvider(centralPlayButton.transform as RectTransform, uiCamera), 1.1f, HighlightShape.Circle)
				.SetupCharacter(CharacterType.Raccoon, textKey, CharacterSpeechPanelLocation.Middle)
				.SetupHandInCenter(45f);
			
			// Yielding on the command's result keeps the routine, and the Coroutine returned by
			// PlayCentralPlayButtonTutorial, running until the highlight command is done.
			yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);
		}
		
		private void InitCentralPlayButton()
		{
			// Hidden until ShowCentralPlayButton is called; only the click listener is attached
			// here.
			centralPlayButton.gameObject.SetActive(false);
			centralPlayButton.button.AddClickListener(HandleCentralPlayButton);
		}

		private void HandleCentralPlayButton()
		{
			_commandFactory.Get<CentralPlayButtonActionCommand>().ExecuteAsync();
		}

		private void HandleUserDataSavedSignal()
		{
			// Visuals refresh only after setup has finished and while the central play button
			// feature flag is on.
			if (_isSetup && _featureFlags.centralPlayButton)
				centralPlayButton.UpdateVisuals(CalculateCurrentCentralPlayButtonActionType());
		}

		private CentralPlayButtonActionType CalculateCurrentCentralPlayButtonActionType()
		{
			return _commandFactory.Get<CalculateCurrentCentralPlayButtonActionCommand>().Execute().actionType;
		}
		
		private void InitAdWheelButton()
		{

			// The ad wheel needs both the video ads flag and the AD_WHEEL unlock; otherwise the
			// button is hidden and not set up.
			bool FeatureAvailable = _featureFlags.videoAds && _userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.AD_WHEEL);

			if (FeatureAvailable)
			{
				adWheelButton.gameObject.SetActive(true);
				adWheelButton.Setup (_userDataModel, _configService, _videoAdService, _reachabilityService, _timedEventsService, _dateTimeService, _featureFlags);
			}
			else
			{
				adWheelButton.gameObject.SetActive(false);
			}
		}

		private void HandleAdWheelButtonPressed()
		{
			_citySignals.fromUI.adWheelButtonPressedSignal.Dispatch();
		}
		
		private void InitMissionsButton()
		{
			// The missions button is gated only by the unlock, with no feature flag. The badge is
			// set up only when the feature is unlocked.
			var isFeatureUnlocked = _userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.RECOMMENDED_MISSIONS);

			if (isFeatureUnlocked)
			{
				missionsButton.gameObject.SetActive(true);
				missionsNotificationBadge.Setup(_missionsModel, _userDataModel);
			}
			else
			{
				missionsButton.gameObject.SetActive(false);
			}
		}
		
		private void HandleMissionsButtonPressed()
		{
			_commandFactory.Get<ShowMissionsDialogCommand>().ExecuteAsync(_missionsModel.recommendedMissions, isAutoOpen: false, isTutorial: false);
		}

		/// <summary>
		/// Returns a zero vector with hasFoundButton false when no button exists for the id.
		/// Otherwise it returns the button's screen position from the UI camera, with z dropped in
		/// the conversion to Vector2.
		/// </summary>
		public Vector2 GetTimedEventButtonScreenPosition(string timedEventId, out bool hasFoundButton)
		{
			var resultPosition = new Vector2();
			hasFoundButton = _timedEventIdToEventUiButtons.TryGetValue(timedEventId, out var eventButton);
			if (hasFoundButton)
			{
				resultPosition = uiCamera.WorldToScreenPoint(eventButton.transform.position);
			}
			return resultPosition;
		}
		
		/// <summary>
		/// Shows at most one button per parallel track. The first event in the service's list that
		/// is active at server time, or supports preview, claims its track. The track stays claimed
		/// even if that event's content is unavailable. Example: on one track, A (inactive, no
		/// preview) is skipped, B (active, content missing) claims the track with no button, and C
		/// (active) is skipped.
		/// </summary>
		private void InitTimedEventButton() 
		{
			timedEventButton.gameObject.SetActive(false);

			List<TimedEvent> upcomingOrActiveTimedEvents = _timedEventsService.GetUpcomingOrActiveEvents();
			HashSet<TimedEventConstants.ParallelTimedEventsTrack> configuredTimedEventTracks = new HashSet<TimedEventConstants.ParallelTimedEventsTrack>();
			foreach (var timedEvent in upcomingOrActiveTimedEvents)
			{
				TimedEventConstants.ParallelTimedEventsTrack timedEventTrackOfEvent = timedEvent.Track;

				if (configuredTimedEventTracks.Contains(timedEventTrackOfEvent))
					continue;
				
				bool isTimedEventActiveOrDoesSupportPreview = timedEvent.IsActive(_dateTimeService.Now(DateTimeType.Server)) ||
				                                              timedEvent.SupportsPreview();
				if (!isTimedEventActiveOrDoesSupportPreview)
					continue;

				configuredTimedEventTracks.Add(timedEventTrackOfEvent);
				
				bool isEventAvailable = _timedEventsContentModel.IsContentAvailable(timedEvent.Type, timedEvent.config.contentId);
				if(isEventAvailable)
				{
					var theme = _timedEventsContentModel.GetBasicThemeDescriptionConfig(timedEvent.Type, timedEvent.config.contentId);
					var eventProgress = _userDataModel.GetProgress().GetTimedEventsProgress().GetEntryForEventWithUUID(timedEvent.id);
					var diplayedTimedEventButton =  Instantiate(timedEventButton, timedEventButton.transform.parent);
					// Each clone is moved to the front of the parent's children, so clones made
					// later sit before earlier ones.
					diplayedTimedEventButton.transform.SetAsFirstSibling();
					diplayedTimedEventButton.gameObject.SetActive(true);
					diplayedTimedEventButton.Setup(timedEvent, eventProgress, _dateTimeService, theme);
					diplayedTimedEventButton.pressedSignal.AddListener(HandleTimedEventButtonPressed);
					// Dictionary.Add throws if the id is already present, so a second run of this
					// method for the same events would fail here.
					_timedEventIdToEventUiButtons.Add(timedEvent.id, diplayedTimedEventButton);
				}
			}
		}

		private void HandleTimedEventButtonPressed(TimedEvent timedEvent)
		{
			_commandFactory.Get<TrackTimedEventCityButtonTapCommand>().Execute(timedEvent);
			_commandFactory.Get<ShowTimedEventOverviewCommand>().ExecuteAsync(timedEvent);
		}
		
		private void InitCharacterCustomizationButton()
		{
			bool customizationFeatureAvailable = _featureFlags.characterCustomization && 
				_userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.CHARACTER_CUSTOMIZATION);
				
			// The content service setup runs even when the button is hidden.
			characterCustomizationButton.gameObject.SetActive(customizationFeatureAvailable);
			characterCustomizationButton.SetupWithContentService(_contentService);
		}
		
		private void HandleCharacterCustomizationButtonPressed()
		{
			_commandFactory.Get<ShowCharacterCustomizationDialogCommand>().ExecuteAsync();
		}

		/// <summary>
		/// Visible only with the piggy bank flag on and a piggy bank present. The full label is set
		/// even when the button is hidden. Example: amount 500 with maxRewardThreshold 500 counts
		/// as full.
		/// </summary>
		public void UpdatePiggyBankButton()
		{
			var piggyBankProgress = _userDataModel.GetProgress().GetPiggyBankProgress();
			
			bool hasPiggyBank = piggyBankProgress.HasPiggyBank();
			int amount = piggyBankProgress.GetPiggyBankAmount();
			var config = _configService.GetConfig<PiggyBankConfig>();
			int maxAmount = config.maxRewardThreshold;
			bool isFull = amount >= maxAmount;
			
			piggyBankButton.gameObject.SetActive(_featureFlags.piggyBank && hasPiggyBank);
			
			piggyBankButton.SetFullLabelActive(isFull);
		}
		
		private void HandlePiggyBankButtonPressed()
		{
			// The open action is tracked before the dialog command starts.
			_commandFactory.Get<TrackPiggyBankActionCommand>()
				.Execute(TrackPiggyBankActionCommand.Action.Open);
			_commandFactory.Get<ShowPiggyBankDialogCommand>().ExecuteAsync();
		}
		
		public void InitCollectionsButton()
		{
			// The button is set up with collections progress only when there are collection sets;
			// otherwise it is just hidden.
			bool hasCollectionSets = _collectionsQueries.HasCollectionSets();
			collectionsButton.gameObject.SetActive(hasCollectionSets);
			
			if (hasCollectionSets)
			{
				var userProgressReadonly = _userDataModel.GetProgress();
				var collectionsProgressReadonly = userProgressReadonly.GetCollectionsProgress();
				
				collectionsButton.Setup(collectionsProgressReadonly, _contentService);
			}
		}

		private void HandleCollectionsButtonPressed()
		{
			_commandFactory.Get<ShowCollectionsDialogCommand>().ExecuteAsync();
		}

		public void UpdateQuestsButton()
		{
			questsButton.gameObject.SetActive(_questCityQueries.HasQuests());
		}

		private void HandleQuestsButtonPressed()
		{
			_commandFactory.Get<ShowQuestDialogCommand>().ExecuteAsync();
		}

		private void InitInboxButton()
		{
			// The helpshiftInbox flag is handed to the button, which receives both the life
			// request and Helpshift services.
			inboxButton.Configure(_lifeRequestsService, _helpshiftService, _featureFlags.helpshiftInbox);
		}
		
		private void HandleInboxButtonPressed()
		{
			_commandFactory.Get<ShowModalDialogCommand<LifeRequestsInboxDialogRoot>>().ExecuteAsync(null, null);
		}
		
		/// <summary>
		/// Requires the crosslinks flag, being online and a valid max tier path that is past city 1
		/// or past the configured level. Example with a limit of 10: city 1 level 10 gives false,
		/// city 1 level 11 gives true, and city 2 at any level gives true.
		/// </summary>
		private bool ShouldShowFlyInButton()
		{
			if (! _featureFlags.nativeCrosslinks) return false;
			
			if (! _reachabilityService.IsOnline) return false;
			
			IUserProgressReadonly userProgress = _userDataModel.GetProgress();
			TierPath maxTierPath = userProgress.GetMaxTierPath();
			int maxLevelLimit = _configService.GetConfig<GeneralConfig>().alsanorNetworkFlyInOnlyAfterLevel;
				
			return maxTierPath.IsValid() && 
			       (maxTierPath.City > 1 ||
			        maxTierPath.Level > maxLevelLimit);
		}
		
		private void InitNativeFlyInButton()
		{
			nativeCrosslinkButton.gameObject.SetActive(false);
			
			if(! ShouldShowFlyInButton()) return;
			
			// A null crosslink leaves the button hidden and without a listener.
			var crosslink = _commandFactory.Get<ConsumeNativeCrosslinkCommand>().Execute(NativeCrosslinkType.FlyIn);

			if (crosslink != null)
			{
				nativeCrosslinkButton.image.sprite = crosslink.image;
				nativeCrosslinkButton.gameObject.SetActive(true);
			
				// The lambda captures this crosslink, so the interstitial shows the same crosslink
				// whose image was just set.
				nativeCrosslinkButton.buttonSignal.AddListener(
					() => _commandFactory.Get<ShowNativeCrosslinkInterstitialCommand>().ExecuteAsync(crosslink));
			}
		}
		
		private void HandleDebugOptionsPressed()
		{
			_citySignals.fromUI.debugButtonPressedSignal.Dispatch();
		}
		
		/// <summary>
		/// Calls to this method are compiled out unless the SPIRIT_BUBBLES_CI symbol is defined.
		/// </summary>
		[Conditional("SPIRIT_BUBBLES_CI")]
		public void CI_HandlePresentationModeChange(bool presentationMode)
		{
			// In presentation mode the debug button stays active but becomes transparent with its
			// text hidden; leaving the mode restores white colours.
			debugOptionsButton.image.color = (presentationMode) ? Color.clear : Color.white;
			debugOptionsButtonText.gameObject.SetActive(!presentationMode);
			debugOptionsButtonBackground.color = (presentationMode) ? Color.clear : Color.white;
		}
	}
}
