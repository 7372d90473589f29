/*
 * Declares the top-level content listing: one ICityContentListing per city, spine characters,
 * hats, timed event types with the themes for each type, and additional levels.
 */
using System.Collections.Generic;

namespace fenlevio.application
{
    public interface IContentListing
    {
        List<ICityContentListing> ListCityContent();
        List<string> ListSpineCharacters();
        List<string> ListHats();
        List<TimedEventConstants.Type> ListTimedEventTypes();
        List<string> ListTimedEventThemes(TimedEventConstants.Type timedEventType);
        List<string> ListAdditionalLevels();
    }
}
