/*
 * Returns true when the loaded city's index equals the city of the node returned by
 * GetLowestTimeLockedMonumentSeenCommand.
 */
using fenlevio.foundation;

namespace fenlevio.city
{
    public class IsCurrentCitySplitCommand : BaseCommand
    {
        [Inject]
        protected CityModel _cityModel;

        public IsCurrentCitySplitCommand() {
        }

        public bool Execute()
        {
            NodePath firstLockedSplitLevelPath = _commandFactory.Get<GetLowestTimeLockedMonumentSeenCommand>().Execute();
            return _cityModel.GetCityIndex() == firstLockedSplitLevelPath.city;
        }
    }
}
