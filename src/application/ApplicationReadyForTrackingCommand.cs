/*
 * Prepares the tracking service once the application is ready. It sets batching mode and batch
 * size from feature flags and config, passes the GDPR ad consent, then signals readiness with the
 * parameter provider.
 */
using fenlevio.foundation;

namespace fenlevio.application {
    public class ApplicationReadyForTrackingCommand : BaseCommand {
        [Inject]
        protected ITrackingService _trackingService;

        [Inject]
        protected ApplicationTrackingParameterProvider _applicationTrackingParameterProvider;

        [Inject]
        protected FeatureFlags _featureFlags;

        [Inject]
        protected IUserSettingsService _userSettingsService;

        [Inject]
        protected ConfigService _configService;


        public void Execute() {
            _applicationTrackingParameterProvider.GetParameterProvider().IsV2 = _featureFlags.batchTrackingCalls;
            
            if (_featureFlags.batchTrackingCalls) {
                _trackingService.SetBatchSize(_configService.GetConfig<BatchTrackingConfig>().batchSize);
            }
            // Consent and batch size are set before OnApplicationIsReady is called.
            _trackingService.SetGDPRAdConsent(_userSettingsService.GetGDPRAdConsent());
            _trackingService.OnApplicationIsReady(_applicationTrackingParameterProvider.GetParameterProvider());
        }
    }
}
