/*
 * Picks the city whose world config has the given cityIndex, selects it in the content service and
 * returns its config.
 */
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class LoadCityConfigBySelectingCityCommand : BaseCommand
    {
        [Inject]
        protected ContentService _contentService;

        public CityConfig Execute(int city)
        {
            ICityContentListing listOfCityContent = _contentService.ListCityContent().Find(l => l.GetWorldCityConfig().cityIndex == city);
            string cityId = listOfCityContent.GetWorldCityConfig().cityId;
            // The city must be selected first, because the loader below belongs to whichever city
            // is currently selected.
            _contentService.SelectCity(cityId);

            return _contentService.GetCurrentCityContentLoader().GetCityConfig();
        }
    }
}
