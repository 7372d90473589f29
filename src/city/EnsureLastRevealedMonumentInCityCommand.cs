/*
 * Moves the last revealed monument into the current city when it still points at an earlier city.
 * The new value uses the current city index, 1 and the visible main-branch level count. If the
 * monument is already in this city or a later one, nothing is written.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class EnsureLastRevealedMonumentInCityCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected CityModel _cityModel;

        public void Execute()
        {
            NodePath nodePath = _commandFactory.Get<GetLastRevealedMonumentCommand>().Execute();
            int cityIndex = _cityModel.GetCityIndex();
            if (nodePath.city < cityIndex)
            {
                var level = _commandFactory.Get<GetVisibleMainBranchLevelCountForCurrentCityCommand>().Execute();
                NodePath cityMonument = new NodePath(cityIndex, 1, level);
                _commandFactory.Get<UpdateLastRevealedMonumentCommand>().Execute(cityMonument);
            }
        }
    }
}
