/*
 * Refreshes the timed-events service from its configs; all the work is left to the service.
 */
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class RefreshTimedEventsCommand : BaseCommand
    {
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected ITimedEventsService _timedEventsService;
        [Inject] protected UserDataModel _userDataModel;

        public RefreshTimedEventsCommand()
        {
        }

        public void Execute()
        {
            _timedEventsService.RefreshFromConfigs();
        }
    }
}
