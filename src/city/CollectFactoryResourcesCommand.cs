/*
 * Collects what a built factory has produced. It reads the amount at one UTC timestamp and, if
 * there is any, records the collection with that same timestamp. Tracking gets a fill percentage
 * and a tier number.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
  public class CollectFactoryResourcesCommand : BaseCityTransactionAsyncCommand
  {
    [Inject]
    protected FactoryResourceCalculator _factoryResourceCalculator;

    [Inject]
    protected IDateTimeService _dateTimeService;

    public CollectFactoryResourcesCommand() : base()
    {

    }

    protected override IEnumerator ExecuteTransactionAsync(NodePath nodePath)
    {
      // The same instant feeds the amount, the fill ratio and the transaction, so they agree.
      var now = _dateTimeService.Now(DateTimeType.Utc);

      //Get config
      var config = _cityModel.GetCityConfig().GetFactoryNodeConfig(nodePath);

      //Get progress
      var buildingProgress = _userDataModel.GetProgress().GetCityProgress(nodePath.city).GetBuildingProgress(nodePath);
      if (buildingProgress == null || buildingProgress.GetFactoryProgress() == null)
      {
        throw new UnityException("This factory is not built yet " + nodePath + "! Can't collect resources.");
      }

      var factoryProgress = buildingProgress.GetFactoryProgress();

      //Calculate resource
      var resource = _factoryResourceCalculator.GetResource(factoryProgress, now);

      // An empty factory produces no transaction and no tracking fields, and the command still
      // completes.
      if (resource.amount > 0)
      {
        //Tracking
        if (_trackingData != null)
        {
          float fillRatio = _factoryResourceCalculator.GetRatio(config, factoryProgress, now);
          // E.g. a fill ratio of 0.374 is tracked as 37.
          _trackingData["fac_fill"] = Mathf.RoundToInt(100f * fillRatio);
          // One is added to the stored tier index, so index 0 is tracked as 1.
          _trackingData["fac_tier"] = factoryProgress.GetUpgradeTierIndex() + 1;
        }

        //Modify progress in model
        _userDataModel.ModifyProgress(new CollectFactoryResourcesTransaction(nodePath, resource, now));
      }
      yield break;
    }

    protected override string GetTransactionNameForTracking()
    {
      return "collect_factory";
    }
  }
}
