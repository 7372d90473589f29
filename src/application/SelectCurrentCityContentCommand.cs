/*
 * Selects the current city's content when the content service has that city available; otherwise
 * it only logs an error and selects nothing.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    /// <inheritdoc />
    /// <summary>
    /// Command for selecting the current city
    /// </summary>
    public class SelectCurrentCityContentCommand : BaseCommand
    {
        [Inject]
        protected ContentService _contentService;

        public void Execute()
        {
            string cityId = _commandFactory.Get<GetCurrentCityIdCommand>().Execute();
            
            // LoadCityCommand waits for the download before calling this, so the error path covers
            // a city still missing.
            if (_contentService.HasCityAvailable(cityId))
            {
                _contentService.SelectCity(cityId);
            }
            else
            {
                SBDebug.LogError($"Tried to select unavailable city: {cityId}");
            }
        }
    }
}
