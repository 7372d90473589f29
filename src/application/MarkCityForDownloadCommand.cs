/*
 * Marks a city and its miniature for download once the player's progress passes the configured
 * level threshold, skipping city IDs that GeneratorConstants reports as generated.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    /// <inheritdoc />
    /// <summary>
    /// Marks the city and miniature for download if the user progress are high enough.
    /// </summary>
    public class MarkCityForDownloadCommand : BaseCommand
    {
        [Inject]
        protected ConfigService _configService;
        
        [Inject]
        protected ContentService _contentService;

        public void Execute(string cityId)
        {
            GeneralConfig generalConfig = _configService.GetConfig<GeneralConfig>();
            var onlyDownloadCitiesAfterLevel = generalConfig.onlyDownloadCitiesAfterLevel;

            // Both conditions must hold, so a generated ID is never marked here, however high the
            // progress.
            if (_commandFactory.Get<IsUserProgressHighEnoughCommand>().Execute(onlyDownloadCitiesAfterLevel)
                && !GeneratorConstants.IsGeneratedCityId(cityId))
            {
                // The miniature is marked before the full city.
                _contentService.MarkCityMiniatureForDownload(cityId);
                _contentService.MarkCityForDownload(cityId);
            }
        }
    }
}
