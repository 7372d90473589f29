using System;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class GetUpcomingCityIdCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected ContentService _contentService;

        public GetUpcomingCityIdCommand()
        {
        }

        /// <summary>
        /// Returns the id (string) of the upcoming city from current city (in string) based on user's progression.
        /// </summary>
        /// <returns></returns> returns null when no upcoming city found.
        public string Execute()
        {
            string newCityId = null;

            var currentCityIndex = _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity();
            // Example: current city index 4 looks up city index 5.
            var upcomingCityIndex = currentCityIndex + 1;

            // Only an index present in the content list counts, so a gap in city indices after the
            // current one also yields null.
            WorldCitiesContentHelper worldCities = _contentService.GetWorldCities();
            // check if City is in list.
            if (worldCities.GetCityIndices().Contains(upcomingCityIndex))
            {
                WorldCityConfig cityConfig = worldCities.GetCityContentForIndex(upcomingCityIndex).GetWorldCityConfig();
                newCityId = cityConfig.cityId;
            }

            return newCityId;
        }
    }
}
