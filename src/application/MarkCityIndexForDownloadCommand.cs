/*
 * Turns a city index into a cityId and passes it to MarkCityForDownloadCommand, which applies its
 * own progress and generated-city checks.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    /// <inheritdoc />
    /// <summary>
    /// Marks the city at the supplied index for download
    /// </summary>
    public class MarkCityIndexForDownloadCommand : BaseCommand 
    {
        [Inject]
        protected ContentService _contentService;

        public void Execute(int cityIndex)
        {
            WorldCitiesContentHelper worldCities = _contentService.GetWorldCities();

            // Only an upper bound is checked here; indices past the last real-content city are
            // ignored, and a null listing is skipped below.
            if (cityIndex <= worldCities.GetLastCityWithRealContentIndex())
            {
                ICityContentListing city = worldCities.GetCityContentForIndex(cityIndex);

                if (city != null)
                {
                    string cityId = city.GetWorldCityConfig().cityId;
                    _commandFactory.Get<MarkCityForDownloadCommand>().Execute(cityId);
                }
            }
        }
    }
}
