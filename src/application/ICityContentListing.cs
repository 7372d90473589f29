/*
 * Declares one city's content listing, as returned in a list by IContentListing. It provides the
 * world city config and string lists of gameplay backgrounds, levels, loading screens and
 * newspaper loading screens.
 */
using System.Collections.Generic;

namespace fenlevio.application
{
    public interface ICityContentListing
    {
        WorldCityConfig GetWorldCityConfig();
        List<string> GetGameplayBackgrounds();
        List<string> GetLevels();
        List<string> GetLoadingScreens();
        List<string> GetNewsPaperLoadingScreens();
    }
}
