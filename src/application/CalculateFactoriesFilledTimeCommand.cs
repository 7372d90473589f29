/*
 * Finds the latest moment at which any factory in the current city will be full. It walks every
 * building path and skips buildings without progress or without a factory. For each factory it
 * looks up the capacity and production rate for its resource and upgrade tier, and adds the
 * resulting fill duration to the factory's last-used time.
 */
using System;
using fenlevio.city;

namespace fenlevio.application 
{
	public class CalculateFactoriesFilledTimeCommand : foundation.BaseCommand
	{
		[Inject] protected ConfigService 	_configService;
		[Inject] protected UserDataModel 	_userDataModel;

		public CalculateFactoriesFilledTimeCommand()
		{
		}

		public DateTime Execute()
		{
			ICityProgressReadonly currentCity = _userDataModel.GetProgress().GetCurrentCityProgress();
			BalancingGeneralConfig balancingConfig = _configService.GetConfig<BalancingGeneralConfig>();

			// Starts at DateTime.MinValue, so a city with no factories returns that value; callers
			// then get a negative delay and schedule nothing.
			DateTime maxDate = new DateTime();
			var pathes = currentCity.GetNodePathsForBuildings();
			foreach( var path in pathes )
			{
				IBuildingProgressReadonly buildingProgress = currentCity.GetBuildingProgress ( path);
				if ( buildingProgress == null ) continue;

				IFactoryProgressReadonly factoryProgress = buildingProgress.GetFactoryProgress();
				if ( factoryProgress == null ) continue;

				Resource.Type resourceType = factoryProgress.GetResourceType();
				int upgradeTierIndex = factoryProgress.GetUpgradeTierIndex();

				FactoryUpgradeTier upgTierConfig = balancingConfig.GetFactoryUpgradeTier ( upgradeTierIndex, resourceType);
				float timeToFillupInMinutes = upgTierConfig.capacity / upgTierConfig.resourcesPerMinute;

				var fillTime = TimeSpan.FromMinutes( timeToFillupInMinutes);
				var filledTime = factoryProgress.GetLastTimeUsed().Add( fillTime );

				if ( filledTime > maxDate )
				{
					maxDate = filledTime;
				}
			}
			return maxDate;
		}
	}
}
