/*
 * Enables the world hub button only when more than one city is unlocked, e.g. disabled with 1 city
 * and enabled with 2.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
  public class SetupCityUICommand : BaseCommand
  {
    [Inject]
    protected UserDataModel _userDataModel;

    [Inject]
    protected CitySignals _citySignals;

    public SetupCityUICommand()
      : base()
    {
    }

    public void Execute()
    {
      bool hasMultipleUnlockedCities = _userDataModel.GetProgress().GetWorldProgress().GetCitiesUnlocked() > 1;
      _citySignals.toUI.setWorldHubButtonEnabledSignal.Dispatch(hasMultipleUnlockedCities);
    }
  }
}
