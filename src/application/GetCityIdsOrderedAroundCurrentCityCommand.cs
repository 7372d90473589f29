/*
 * Builds a list of city IDs ordered by closeness to the player's current city index, and caches it
 * in static fields shared by all instances. The current city and up to four following indices come
 * first, then up to three earlier ones. Every remaining index in the real-content range follows in
 * ascending order, and indices outside that range are skipped. The list is rebuilt only when the
 * current city differs from the one the cache was built for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using fenlevio.foundation;


namespace fenlevio.application
{
    /// <inheritdoc />
    /// <summary>
    /// Command that returns all city IDs in an order
    /// that prioritizes the city surrounding the current one.
    /// </summary>
    /// <returns>City ID list</returns>
    public class GetCityIdsOrderedAroundCurrentCityCommand : BaseCommand
    {
        /// <summary>
        /// Static, so the cache lasts across command instances; -1 together with a null list means
        /// nothing has been built yet.
        /// </summary>
        private static int _currentCityForCachedList = -1;

        [Inject]
        protected ContentService _contentService;

        [Inject]
        protected UserDataModel _userDataModel;

        private static List<string> _cachedList;

        public IEnumerable<string> Execute()
        {
            int currentCity = _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity();
            // Both checks are needed, because the index alone could match before any list exists.
            // On a hit the same list object is returned to every caller.
            if (currentCity == _currentCityForCachedList && _cachedList != null)
            {
                return _cachedList;
            }
            
            _currentCityForCachedList = currentCity;
            _cachedList = null;
            
            var worldCitiesContentHelper = _contentService.GetWorldCities();

            var cityIndicesToMarkForDownload = new List<int>();

            // Example with real content at indices 1..10 and current city 3: 3,4,5,6,7 come first,
            // then 2 and 1 (0 is out of range), then 8,9,10.
            var numberOfUpcomingCitiesMarkedForDownload = 5;
            for (var n = 0; n < numberOfUpcomingCitiesMarkedForDownload; n++)
            {
                var upcomingCityIndex = currentCity + n;
                if (DoesCityHaveMiniature(upcomingCityIndex))
                {
                    cityIndicesToMarkForDownload.Add(upcomingCityIndex);
                }
            }

            for (var p = 1; p < 4; p++)
            {
                var previousCityIndex = currentCity - p;
                if (DoesCityHaveMiniature(previousCityIndex))
                {
                    cityIndicesToMarkForDownload.Add(previousCityIndex);
                }
            }

            for (var i = worldCitiesContentHelper.GetFirstCityIndex();
                i <= worldCitiesContentHelper.GetLastCityWithRealContentIndex();
                i++
            ) {
                // Adds only indices not already placed above, so no city appears twice.
                if (!cityIndicesToMarkForDownload.Contains(i))
                {
                    cityIndicesToMarkForDownload.Add(i);
                }
            }

            // Every index here is in range, since each one either passed DoesCityHaveMiniature or
            // came from the range loop.
            List<string> cityIds = cityIndicesToMarkForDownload.ConvertAll(GetCityIdForCity);

            _cachedList = cityIds;
            return cityIds;
        }

        private bool DoesCityHaveMiniature(int city)
        {
            WorldCitiesContentHelper contentHelper = _contentService.GetWorldCities();
            return city >= contentHelper.GetFirstCityIndex() && city <= contentHelper.GetLastCityWithRealContentIndex();
        }

        private string GetCityIdForCity(int city)
        {
            return _contentService.GetWorldCities().GetCityContentForIndex(city).GetWorldCityConfig().cityId;
        }
    }
}
