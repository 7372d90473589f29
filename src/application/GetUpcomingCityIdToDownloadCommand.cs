using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    /// <inheritdoc />
    /// <summary>
    /// Command that returns the id of the upcoming city.
    /// Returns null if there are no more upcoming cities.
    /// </summary>
    /// <returns>City ID</returns>
    public class GetUpcomingCityIdToDownloadCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected ContentService _contentService;

        /// <returns>
        /// City id of the upcoming city or null
        /// </returns>
        public string Execute()
        {
            // Null is returned when the next index is past the last city with real content, so
            // generated cities are never offered for download.
            var upcomingCityId = (string) null;
            int currentCity = _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity();
            // Example: with current city 7 and last real city 7, the next city is 8, which is out
            // of range, so the result is null.
            int nextCity = currentCity + 1;

            WorldCitiesContentHelper worldCitiesContent = _contentService.GetWorldCities();
            {
                if (nextCity <= worldCitiesContent.GetLastCityWithRealContentIndex())
                {
                    WorldCityConfig cityConfig = worldCitiesContent.GetCityContentForIndex(nextCity).GetWorldCityConfig();
                    upcomingCityId = cityConfig.cityId;
                }
            }
            return upcomingCityId;
        }
    }
}
