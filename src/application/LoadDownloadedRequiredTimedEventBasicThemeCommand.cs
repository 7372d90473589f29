/*
 * Loads the basic theme description config for each relevant timed event and registers it in the
 * content model. An event qualifies only if its type and theme are listed, its general and theme
 * content are available, hats content is available when the event has a hat reward, and the model
 * does not hold its content yet. Loads run one at a time. Competition events also load the general
 * competition description config.
 */
using System.Collections;
using System.Linq;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class LoadDownloadedRequiredTimedEventBasicThemeCommand : AsyncCommand
    {
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected ContentService _contentService;
        [Inject] protected ITimedEventsService _timedEventsService;
        [Inject] protected TimedEventsContentModel _timedEventsContentModel;
        [Inject] protected UserDataModel _userDataModel;

        protected override IEnumerator Run()
        {
            var relevantEvents = _timedEventsService.GetRelevantEvents();
            foreach (TimedEvent timedEvent in relevantEvents)
            {
                string contentId = timedEvent.config.contentId;

                bool isKnownType = _contentService.ListTimedEventTypes().Contains(timedEvent.Type);
                bool isKnownTheme = _contentService.ListTimedEventThemes(timedEvent.Type).Contains(contentId);
                bool isGeneralContentAvailable = _contentService.HasTimedEventGeneralContentAvailable(timedEvent.Type);
                bool isThemeContentAvailable = _contentService.HasTimedEventThemeContentAvailable(timedEvent.Type, contentId);
                bool isHatsContentAvailable = _contentService.HasHatsAvailable();
                // True when hats content is available or the event has no hat reward, so only
                // events with a hat reward depend on hats content.
                bool isHatContentAvailableForTimedEventWithHat = isHatsContentAvailable || !timedEvent.HasHatReward();
                // Skips events whose content the model already holds, so the same content is not
                // loaded and registered a second time.
                bool isNotLoadedYet = !_timedEventsContentModel.IsContentAvailable(timedEvent.Type, contentId);

                if (isKnownType && isKnownTheme && isGeneralContentAvailable && isThemeContentAvailable &&
                    isHatContentAvailableForTimedEventWithHat && isNotLoadedYet)
                {
                    var operation = _contentService.GetTimedEventContentLoader().LoadTimedEventBasicThemeDescriptionConfig(timedEvent.Type, contentId);
                    yield return operation.Await();

                    // A null result is not registered.
                    var result = operation.GetResult();
                    
                    if (result != null)
                    {
                        _timedEventsContentModel.RegisterContent(timedEvent.Type, contentId, result);
                    }

                    // The competition load still runs when the theme config came back null.
                    if (timedEvent.Type == TimedEventConstants.Type.Competition)
                    {
                        yield return LoadCompetitionContentCommand(timedEvent);
                    }
                }
            }
        }

        /// <summary>
        /// Run yields this, so the competition config finishes loading before the next event is
        /// checked. A null result is not registered.
        /// </summary>
        private IEnumerator LoadCompetitionContentCommand(TimedEvent timedEvent)
        {
            string contentId = timedEvent.config.contentId;

            var operation = _contentService.GetTimedEventContentLoader().LoadCompetitionGeneralDescriptionConfig(contentId);
            yield return operation.Await();

            var result = operation.GetResult();

            if (result != null)
            {
                _timedEventsContentModel.RegisterGeneralCompetitionContent(result);
            }
        }
    }
}
