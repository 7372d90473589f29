/*
 * Decides which city should be current after gameplay. It starts from the city stored in user
 * progress and lets a valid tier path in the start parameters override it. It then falls back to
 * the first city if the index is outside the content's range. Progress is changed only when the
 * result differs from the stored city.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
  public class SetCorrectCityInLoadCityCommand : BaseCommand
  {
    [Inject]
    protected UserDataModel _userDataModel;

    [Inject]
    protected ContentService _contentService;

    public SetCorrectCityInLoadCityCommand() : base()
    {

    }

    public void Execute(GameplayResultsParameters gameplayResultsParameters)
    {
      var currentUserProgressCity = _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity();
      var cityIndexToUse = currentUserProgressCity;

      // A null at any level, or an invalid tier path, keeps the stored city.
      if (gameplayResultsParameters != null && gameplayResultsParameters.startParameters != null && gameplayResultsParameters.startParameters.tierPath.IsValid())
      {
        var overriddenCityIndex = gameplayResultsParameters.startParameters.tierPath.City;

        if (overriddenCityIndex != cityIndexToUse)
        {
          SBDebug.AddBreadcrumb("Overriding current city index after playing a level");
          cityIndexToUse = overriddenCityIndex;
        }
      }

      var content = _contentService.GetWorldCities();

      // E.g. with content cities 1 to 5, an index of 7 or 0 becomes 1.
      if (cityIndexToUse < content.GetFirstCityIndex() || cityIndexToUse > content.GetLastCityIndex())
      {
        SBDebug.LogWarning("City index does not exist: " + cityIndexToUse + " - falling back to first one");
        cityIndexToUse = content.GetFirstCityIndex();
      }

      if (currentUserProgressCity != cityIndexToUse)
      {
        _userDataModel.ModifyProgress(new SetCurrentCityTransaction(cityIndexToUse));
      }
    }
  }
}
