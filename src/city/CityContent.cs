using System.Collections.Generic;
using fenlevio.city.config;

namespace fenlevio.application
{
    /// <summary>
    /// A city whose content is at hand: its listing entry (world config, levels, backgrounds,
    /// loading screens) together with its loaded city config.
    /// </summary>
    public class CityContent : ICityContentListing
    {
        private readonly ICityContentListing _listing;
        private readonly CityConfig _cityConfig;

        public CityContent(ICityContentListing listing, CityConfig cityConfig)
        {
            _listing = listing;
            _cityConfig = cityConfig;
        }

        public CityConfig GetCityConfig()
        {
            return _cityConfig;
        }

        public WorldCityConfig GetWorldCityConfig()
        {
            return _listing.GetWorldCityConfig();
        }

        public List<string> GetGameplayBackgrounds()
        {
            return _listing.GetGameplayBackgrounds();
        }

        /// <summary>
        /// A copy, so callers may add to it.
        /// </summary>
        public List<string> GetLevels()
        {
            return new List<string>(_listing.GetLevels());
        }

        public List<string> GetLoadingScreens()
        {
            return _listing.GetLoadingScreens();
        }

        public List<string> GetNewsPaperLoadingScreens()
        {
            return _listing.GetNewsPaperLoadingScreens();
        }
    }
}
