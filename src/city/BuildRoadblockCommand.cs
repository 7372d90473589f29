/*
 * Builds a roadblock at a node as a city transaction. It reuses the monument quest signal before
 * recording the build, and adds the builders the node requires to the tracking data.
 */
using System.Collections;
using fenlevio.application;

namespace fenlevio.city
{
  public class BuildRoadblockCommand : BaseCityTransactionAsyncCommand
  {
    [Inject]
    protected QuestSignals _questSignals;

    public BuildRoadblockCommand()
    {
    }

    protected override IEnumerator ExecuteTransactionAsync(NodePath nodePath)
    {
      _questSignals.buildMonumentSignal.Dispatch(); //Slightly hacky since it also triggers monument quests
      _userDataModel.ModifyProgress(new BuildRoadblockTransaction(nodePath));
      yield break;
    }

    protected override string GetTransactionNameForTracking()
    {
      return "build_roadblock";
    }

    protected override void AddTrackingParametersBeforeTransaction(NodePath nodePath)
    {
      var numBuildersNeeded = _cityModel.GetAmountOfBuildersNeededForBuilding(nodePath);
      _trackingData["bldr_req"] = numBuildersNeeded;
    }
  }
}
