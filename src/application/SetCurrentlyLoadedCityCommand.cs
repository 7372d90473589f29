/*
 * Makes the current city in user progress match the city whose content is loaded. No transaction
 * is issued when the two indices already match.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
  public class SetCurrentlyLoadedCityCommand : BaseCommand
  {
    [Inject]
    protected ContentService _contentService;

    [Inject]
    protected UserDataModel _userDataModel;

    public SetCurrentlyLoadedCityCommand() : base()
    {

    }

    public void Execute()
    {
      var currentUserProgressCity = _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity();
      var loadedCityContentIndex = _contentService.GetCurrentCityContent().GetWorldCityConfig().cityIndex;

      if (loadedCityContentIndex != currentUserProgressCity)
      {
        _userDataModel.ModifyProgress(new SetCurrentCityTransaction(loadedCityContentIndex));
      }
    }
  }
}
