/*
 * Refreshes the native crosslink with the out-of-lives type when the player's life count is
 * exactly zero; any other count does nothing.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CityStartupAlsanorNetworkCommand : BaseCommand
    {
        [Inject] protected UserDataModel _userDataModel = null;

        public void Execute()
        {
            if(_userDataModel.GetInventory().GetLivesModel().GetLives() == 0)
            {
                _commandFactory.Get<RefreshNativeCrosslinkCommand>().Execute(NativeCrosslinkType.OutOfLives);
            }
        }
    }
}
