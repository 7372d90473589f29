/*
 * Builds a factory on a city node and fails if the node already has building progress. The new
 * factory starts at upgrade tier 0 for the chosen resource type. Its lastTimeUsed is the value
 * FactoryResourceCalculator derives from INITIAL_FILL, the tier 0 config and the current UTC time.
 */
namespace fenlevio.city
{
	using System;
	using UnityEngine;
	using fenlevio.application;

	public class BuildFactoryTransaction : BaseCityProgressTransaction
	{
		
		private readonly IDateTimeService _dateTimeService;
		private readonly BalancingGeneralConfig _balancingGeneralConfig;
		private readonly NodePath _nodePath;
		private readonly Resource.Type _resourceType;

		/// <summary>
		/// The fraction handed to the calculator as the target fill of a newly built factory.
		/// </summary>
		private const float INITIAL_FILL = 0.33f;

		public BuildFactoryTransaction( IDateTimeService dateTimeService, NodePath nodePath, BalancingGeneralConfig balancingGeneralConfig, Resource.Type resourceType)
		{
			_dateTimeService = dateTimeService;
			_nodePath = nodePath;
			_balancingGeneralConfig = balancingGeneralConfig;
			_resourceType = resourceType;
		}
		
		public override void Execute( CityProgress progress )
		{
			// Any existing progress at the node, of any building kind, blocks the build with a
			// UnityException before anything is changed.
			if ( progress.GetBuildingProgress( _nodePath ) != null )
			{
				throw new UnityException( "This factory at " +_nodePath + " is built already! Can't build twice.");
			}
			
			var buildingProgress = new BuildingProgress();
			buildingProgress.factoryProgress = new FactoryProgress();
			
			/////////// INIT WITH DEFAULT VALUES ///////////
			buildingProgress.factoryProgress.upgradeTierIndex = 0;
			buildingProgress.factoryProgress.resourceType = _resourceType;
			FactoryUpgradeTier upgradeTier = _balancingGeneralConfig.GetFactoryUpgradeTier( 0, _resourceType );
			DateTime fakeLastTimeUsed = FactoryResourceCalculator.FakeLastTimeUsedForTargetFillRate( INITIAL_FILL, upgradeTier, _dateTimeService.Now( DateTimeType.Utc ) );
			// CollectFactoryResourcesTransaction later overwrites this value with the collect
			// time.
			buildingProgress.factoryProgress.lastTimeUsed = fakeLastTimeUsed;
			///////////////////////////////////////////////

			progress.SetBuildingProgress( _nodePath, buildingProgress );
		}
		
		public override int CityIndex
		{
			get
			{
				return _nodePath.city;
			}
		}
	}
}
