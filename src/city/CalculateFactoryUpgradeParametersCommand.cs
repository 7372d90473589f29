using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.city
{
  /// <summary>
  /// Result of an upgrade lookup: the tier index the factory would move to and its coin price.
  /// </summary>
  public struct FactoryUpgradeParameters
  {
    public readonly int nextTierIndex;
    public readonly int upgradePrice;

    public FactoryUpgradeParameters(int nextTierIndex, int upgradePrice)
    {
      this.nextTierIndex = nextTierIndex;
      this.upgradePrice = upgradePrice;
    }
  }

  public class CalculateFactoryUpgradeParametersCommand : BaseCommand
  {
    [Inject]
    protected CityModel _cityModel;

    public CalculateFactoryUpgradeParametersCommand() : base()
    {

    }

    /// <summary>
    /// Throws UnityException when the path has no building or the building has no factory progress.
    /// </summary>
    public FactoryUpgradeParameters Execute(NodePath nodePath)
    {
      //Resource type
      var resourceType = _cityModel.GetFactoryResourceType(nodePath);

      var buildingProgress = _cityModel.GetBuildingProgress(nodePath);
      if (buildingProgress == null)
      {
        throw new UnityException("No factory building at node path: " + nodePath);
      }

      var factoryProgress = buildingProgress.GetFactoryProgress();
      if (factoryProgress == null)
      {
        throw new UnityException("No factory progress at node path: " + nodePath);
      }

      //The level that we need to calculate information for (upgrade tier = factory level)
      var currentFactoryTierIndex = factoryProgress.GetUpgradeTierIndex(); //Currently upgraded level of the factory

      // Tier indices step by one, so a factory at tier 2 is priced with tier 3's data.
      var nextTierIndex = currentFactoryTierIndex + 1;

      //Get information for the level that's most interesting for the calculations (the next level, one level higher than the current one)
      var nextTierUpgradeData = _cityModel.GetFactoryUpgradeTier(nextTierIndex, resourceType);

      //Upgrade price
      var upgradePrice = nextTierUpgradeData.priceCoins;

      var parameters = new FactoryUpgradeParameters(nextTierIndex, upgradePrice);
      return parameters;
    }
  }
}
