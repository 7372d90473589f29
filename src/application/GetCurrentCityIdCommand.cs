/*
 * Maps the current city index from the player's world progress to the cityId in that city's
 * config, read through the content service's world city listing.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    /// <inheritdoc />
    /// <summary>
    /// Command that returns the Id of the currently selected city.
    /// </summary>
    /// <returns>City ID</returns>
    public class GetCurrentCityIdCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected ContentService _contentService;
        
        public string Execute()
        {
            int currentCity = _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity();

            WorldCitiesContentHelper worldCitiesContent = _contentService.GetWorldCities();

            // The listing for the current index is dereferenced directly, so that index must have
            // content.
            WorldCityConfig cityConfig = worldCitiesContent.GetCityContentForIndex(currentCity).GetWorldCityConfig();
            string cityId = cityConfig.cityId;

            return cityId;
        }
    }
}
