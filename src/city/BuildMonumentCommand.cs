/*
 * Builds a monument at a node as a city transaction. It records the build with a price set through
 * SetBuildingPrice, or the config's build price if none was set. It then signals quests, sends
 * tracking for chosen city 1 nodes and may unlock the next city. A missing monument config only
 * logs an error.
 */
using System.Collections;
using fenlevio.application;

namespace fenlevio.city
{
  public class BuildMonumentCommand : BaseCityTransactionAsyncCommand
  {
    [Inject]
    protected QuestSignals _questSignals;

    /// <summary>
    /// Stays null unless SetBuildingPrice is called, in which case the config price is charged.
    /// </summary>
    private ResourceCollection _modifiedResourcePrice;

    public BuildMonumentCommand() : base()
    {

    }

    public void SetBuildingPrice(ResourceCollection resourcePrice)
    {
      _modifiedResourcePrice = resourcePrice;
    }

    protected override IEnumerator ExecuteTransactionAsync(NodePath nodePath)
    {
      var monumentConfig = _cityModel.GetCityConfig().GetMonumentNodeConfig(nodePath);
      if (monumentConfig != null)
      {
        _userDataModel.ModifyProgress(
          new BuildMonumentTransaction(nodePath, _modifiedResourcePrice ?? monumentConfig.GetBuildPrice())
        );
        _questSignals.buildMonumentSignal.Dispatch();

        TrackFunnel(nodePath);
        UnlockNextCityIfLastMonumentBuilt(nodePath);
      }
      else
      {
        SBDebug.LogError("No monument config found at node path", nodePath.ToString());
      }
      yield return null;
    }

    private void TrackFunnel(NodePath nodePath)
    {
      if (nodePath.city == 1 && nodePath.branch == 1)
      {
        // An empty monument list yields null, so the funnel step is skipped.
        var firstMonument = _cityModel.GetCityConfig().monuments.Count <= 0 ? null : _cityModel.GetCityConfig().monuments[0];

        if (firstMonument != null && firstMonument.path == nodePath)
        {
          _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.bridge_build);
        }
      }

      if (nodePath.city == 1 && nodePath.branch == 1 && nodePath.level == 20)
      {
        _commandFactory.Get<TrackAdjustEventCommand>().Execute("5autf9");
      }
    }

    private void UnlockNextCityIfLastMonumentBuilt(NodePath nodePath)
    {
      var isSplitCity = _commandFactory.Get<IsCurrentCitySplitCommand>().Execute();

      // The node's city must equal the unlocked-city count. E.g. finishing city 3 with 3 cities
      // unlocked unlocks the next one, while with 4 unlocked nothing happens.
      if (_cityModel.IsBuildingEndOfCity(nodePath) && !isSplitCity && nodePath.city == _userDataModel.GetProgress().GetWorldProgress().GetCitiesUnlocked())
      {
        _userDataModel.ModifyProgress(new UnlockNextCityTransaction());
      }
    }

    protected override string GetTransactionNameForTracking()
    {
      return "build_monument";
    }
  }
}
