/*
 * Queues downloads of missing content for each relevant timed event. General content is marked for
 * each event type that is known but whose content is not available. Theme content is marked in the
 * same way for each known type and content id. The two checks are independent, so an event can
 * queue one, both or neither. Content is only marked here; this command does not wait for any
 * download.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class StartDownloadRequiredTimedEventContentCommand : BaseCommand
    {
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected ContentService _contentService;
        [Inject] protected ITimedEventsService _timedEventsService;

        public StartDownloadRequiredTimedEventContentCommand()
        { }

        public void Execute()
        {
            var relevantEvents = _timedEventsService.GetRelevantEvents();
            foreach (TimedEvent timedEvent in relevantEvents)
            {
                bool isKnownType = _contentService.ListTimedEventTypes().Contains(timedEvent.Type);
                bool isGeneralContentAvailable = _contentService.HasTimedEventGeneralContentAvailable(timedEvent.Type);

                if (isKnownType && !isGeneralContentAvailable)
                {
                    _contentService.MarkTimedEventGeneralContentForDownload(timedEvent.Type);
                }

                string contentId = timedEvent.config.contentId;

                bool isKnownTheme = _contentService.ListTimedEventThemes(timedEvent.Type).Contains(contentId);
                bool isThemeContentAvailable = _contentService.HasTimedEventThemeContentAvailable(timedEvent.Type, contentId);

                if (isKnownTheme && !isThemeContentAvailable)
                {
                    _contentService.MarkTimedEventThemeContentForDownload(timedEvent.Type, contentId);
                }
            }
        }
    }
}
