/*
 * Upgrades a factory at a node. It prices the next tier and spends that amount through the
 * spend-coins command with the tracking data from Configure. On success it applies the upgrade,
 * tracks the tier, adds coins bought and signals the quest. A failed spend marks the command
 * unsuccessful.
 */
using System.Collections;
using fenlevio.application;

namespace fenlevio.city
{
  public class UpgradeFactoryCommand : BaseCityTransactionAsyncCommand
  {
    [Inject]
    protected QuestSignals _questSignals;

    private HardCurrencyFlowTrackingData _hardCurrencyFlowTrackingData;

    public UpgradeFactoryCommand()
      : base()
    {
    }

    public void Configure(HardCurrencyFlowTrackingData hardCurrencyFlowTrackingData)
    {
      _hardCurrencyFlowTrackingData = hardCurrencyFlowTrackingData;
    }

    protected override IEnumerator ExecuteTransactionAsync(NodePath nodePath)
    {
      var upgradeParameters = _commandFactory.Get<CalculateFactoryUpgradeParametersCommand>().Execute(nodePath);

      var spendCoinsCommand = _commandFactory.Get<SpendCoinsAndUpdateBarCommand>();
      yield return spendCoinsCommand.ExecuteAsync(upgradeParameters.upgradePrice, _hardCurrencyFlowTrackingData);

      if (spendCoinsCommand.WasSuccessful)
      {
        _userDataModel.ModifyProgress(new UpgradeFactoryTransaction(nodePath));
        // Runs after the transaction, so the tier read back is the upgraded one.
        TrackFactoryUpgradeTier(nodePath);
        coinsBought += spendCoinsCommand.CoinsBought;
        _questSignals.upgradeFactorySignal.Dispatch();
      }
      else
      {
        WasSuccessful = false;
      }
    }

    protected override string GetTransactionNameForTracking()
    {
      return "upgrade_factory";
    }

    private void TrackFactoryUpgradeTier(NodePath nodePath)
    {
      var cityProgress = _userDataModel.GetProgress().GetCityProgress(nodePath.city);
      // A missing city, building or factory progress, or absent tracking data, skips tracking
      // without error.
      if (cityProgress != null)
      {
        var buildingProgress = cityProgress.GetBuildingProgress(nodePath);
        if (buildingProgress != null)
        {
          var factoryProgress = buildingProgress.GetFactoryProgress();
          if (factoryProgress != null && _trackingData != null) {
            // The raw tier index is stored here, without the one added when collecting resources.
            _trackingData["fac_tier"] = factoryProgress.GetUpgradeTierIndex();
          }
        }
      }
    }
  }
}
