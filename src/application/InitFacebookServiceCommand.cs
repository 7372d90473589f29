/*
 * Reads the Graph API version from FacebookConfig, then initializes the Facebook service with that
 * version and the tracking service.
 */
namespace fenlevio.application
{
    public class InitFacebookServiceCommand : foundation.BaseCommand
    {
        [Inject]
        protected IFacebookService _facebookService;

        [Inject]
        protected ConfigService _configService;

        [Inject]
        protected ITrackingService _trackingService;

        public void Execute()
        {
            var config = _configService.GetConfig<FacebookConfig>();
            string graphAPIVersion = config.graphAPIVersion;
            _facebookService.Initialize(_trackingService, graphAPIVersion);
        }
    }
}
