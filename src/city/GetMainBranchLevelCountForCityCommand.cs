/*
 * Reads the main-branch unlocked level count from the world city config of the city at the given
 * index; the index is passed straight to the content lookup with no range check here.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class GetMainBranchLevelCountForCityCommand : BaseCommand
    {
        [Inject]
        protected ContentService _contentService;

        public GetMainBranchLevelCountForCityCommand()
        {
        }

        public int Execute(int cityIndex)
        {
            return _contentService.GetWorldCities().GetCityContentForIndex(cityIndex).GetWorldCityConfig().mainBranchUnlockedLevelCount;
        }
    }
}
