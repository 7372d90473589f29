/*
 * Once the player passes the configured level threshold, marks the miniature of every city in the
 * real-content range for download. The order comes from GetCityIdsOrderedAroundCurrentCityCommand,
 * so miniatures near the current city are marked first.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.application
{
    /// <inheritdoc />
    /// <summary>
    /// Command that marks city miniatures for download,
    /// starting with the cities around the current one.
    /// </summary>
    public class MarkCityMiniaturesForDownloadCommand : BaseCommand 
    {
        [Inject]
        protected ConfigService _configService;
        
        [Inject]
        protected ContentService _contentService;

        public void Execute()
        {
            var generalConfig = _configService.GetConfig<GeneralConfig>();
            var onlyDownloadCitiesAfterLevel = generalConfig.onlyDownloadCitiesAfterLevel;

            if (_commandFactory.Get<IsUserProgressHighEnoughCommand>().Execute(onlyDownloadCitiesAfterLevel))
            {
                // The result may be the statically cached list shared with other callers; it is
                // only read here.
                IEnumerable<string> cityIdsToMarkForDownload = _commandFactory.Get<GetCityIdsOrderedAroundCurrentCityCommand>().Execute();

                foreach (string cityId in cityIdsToMarkForDownload)
                {
                    _contentService.MarkCityMiniatureForDownload(cityId);
                }
            }
        }
    }
}
