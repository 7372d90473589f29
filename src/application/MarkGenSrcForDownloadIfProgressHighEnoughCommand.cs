using fenlevio.foundation;

namespace fenlevio.application
{
    /// <inheritdoc />
    /// <summary>
    /// Command for deciding whether gen src should be marked for download.
    /// Gen src is atlases, miniatures and text data that the generator needs.
    /// If they are marked for download it means that the app is about to generate a lot of levels for the player.
    /// </summary>
    public class MarkGenSrcForDownloadIfProgressHighEnoughCommand : BaseCommand 
    {
        [Inject]
        protected UserDataModel _userDataModel;
        
        [Inject]
        protected ContentService _contentService;

        public void Execute()
        {
            int citiesUnlocked = _userDataModel.GetProgress().GetWorldProgress().GetCitiesUnlocked();
            WorldCitiesContentHelper worldCities = _contentService.GetWorldCities();

            // Generator sources are marked once the number of unlocked cities reaches the last
            // real city index.
            if (citiesUnlocked >= worldCities.GetLastCityWithRealContentIndex())
            {
                // Mark all generator asset sources if the player is in the last real city
                _contentService.MarkGenSrcForDownload();
                _contentService.MarkGenSrcMiniaturesForDownload();
            }

            int currentCity = _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity();
            // Both the current and the next city are handled, so the referenced content for the
            // next generated city is queued ahead of time.
            MarkReferencedCitiesForDownload(currentCity);
            MarkReferencedCitiesForDownload(currentCity + 1);
        }

        private void MarkReferencedCitiesForDownload(int cityIndex)
        {
            WorldCitiesContentHelper worldCities = _contentService.GetWorldCities();

            // Only generated cities are handled, meaning those after the last real city and up to
            // the last city index.
            if (cityIndex <= worldCities.GetLastCityWithRealContentIndex() || cityIndex > worldCities.GetLastCityIndex()) return;
            
            var generatedCityContentListing = new GeneratedCityContentListing(cityIndex);
            foreach (var cityId in generatedCityContentListing.GetReferencedCities())
            {
                _contentService.MarkCityForDownload(cityId);
            }
        }
    }
}
