/*
 * Extras tab page with four buttons: daily challenge, world map, customization and inbox.
 * Configure gives each button the injected services, configs, user data or notification providers
 * it needs and attaches a click handler. Each handler starts its matching command or signal. The
 * customization and inbox handlers then ask the holder to close this page, and the daily-challenge
 * handler does so only when its challenge check passes. The daily-challenge handler re-checks
 * validity and activity at click time and does nothing if either fails.
 */
using System;
using JetBrains.Annotations;
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.city
{
    public class ExtrasMapUITabContent : BaseMapUITabContent
    {
        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected IDailyChallengeItemDescriptionsConfig _dailyChallengeItemDescriptionsConfig;

        [Inject]
        protected IDateTimeService _dateTimeService;

        [Inject]
        protected ConfigService _configService;

        [Inject]
        protected ApplicationSignals _applicationSignals;
        
        [Inject]
        protected ContentService _contentService;

        [Inject]
        protected FeatureFlags _featureFlags;

        public DailyChallengeMapUIExtrasButton dailyChallengeButton;
        public WorldmapMapUIExtrasButton worldmapButton;
        public CustomizationMapUIExtrasButton customizationButton;
        public InboxMapUIExtrasButton inboxButton;

        protected override void Configure()
        {
            // The button receives the read-only challenge inventory and polls it itself.
            dailyChallengeButton.Configure(_configService.GetConfig<DailyChallengeConfig>(),
                                           _dailyChallengeItemDescriptionsConfig,
                                           _userDataModel.GetInventory().GetDailyChallengeInventory(),
                                           _dateTimeService);
            dailyChallengeButton.AddButtonListener(HandleDailyChallengeButton);

            worldmapButton.Configure(_userDataModel.GetProgress().GetWorldProgress());
            worldmapButton.AddButtonListener(HandleWorldmapButton);
            
            customizationButton.Configure(_contentService,
                                          _featureFlags,
                                          _userDataModel,
                                          GetNotificationCountProviders().Get<CustomizationNotificationCountProvider>());
            customizationButton.AddButtonListener(HandleCustomizationButton);

            inboxButton.Configure(GetNotificationCountProviders().Get<InboxNotificationCountProvider>());
            inboxButton.AddButtonListener(HandleInboxButton);
        }

        private void HandleDailyChallengeButton()
        {
            IDailyChallengeInventoryReadonly dailyChallengeInventory = _userDataModel.GetInventory().GetDailyChallengeInventory();
            DateTime now = _dateTimeService.Now(DateTimeType.Local);

            // Checked again at click time because the button refreshes its own state only once a
            // second.
            if (dailyChallengeInventory.IsValid() && dailyChallengeInventory.IsActive(now))
            {
                // Tracking runs synchronously. The progress command is started but not awaited, so
                // the page closes right away.
                _commandFactory.Get<TrackDailyChallengeCommand>().Execute();
                _commandFactory.Get<ShowDailyChallengeProgressCommand>().ExecuteAsync();
                _contentHolder.CloseContent();
            }
        }

        private void HandleWorldmapButton()
        {
            // Starts the world hub with the None start type; this page is not closed here.
            _applicationSignals.loadWorldHubSignal.Dispatch(new WorldHubStartParameter(WorldHubStartParameter.Type.None, -1));
        }

        private void HandleCustomizationButton()
        {
            // The dialog command is not awaited before the page closes.
            _commandFactory.Get<ShowCharacterCustomizationDialogCommand>().ExecuteAsync();
            _contentHolder.CloseContent();
        }

        private void HandleInboxButton()
        {
            _commandFactory.Get<ShowModalDialogCommand<LifeRequestsInboxDialogRoot>>().ExecuteAsync();
            _contentHolder.CloseContent();
        }
    }
}
