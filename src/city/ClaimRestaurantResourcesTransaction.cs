/*
 * Claims a restaurant's rewards once by creating building progress at its node, with the
 * configured rewards stored as resources earned.
 */
namespace fenlevio.city
{
	using UnityEngine;
	using fenlevio.application;
	using fenlevio.city.config;

	public class ClaimRestaurantResourcesTransaction : BaseCityProgressTransaction
	{
		private readonly NodePath _nodePath;
		private readonly RestaurantNodeConfig _restaurantConfig;

		public ClaimRestaurantResourcesTransaction( NodePath nodePath, RestaurantNodeConfig restaurantConfig )
		{
			_nodePath = nodePath;
			_restaurantConfig = restaurantConfig;
		}
		
		public override void Execute( CityProgress progress )
		{
			// Existing progress at the node marks the rewards as already claimed, so a second
			// claim throws a UnityException instead of adding them again.
			if ( progress.GetBuildingProgress( _nodePath ) != null )
			{
				throw new UnityException( "This restaurant at " +_nodePath + " is built already! Can't claim twice.");
			}
			
			BuildingProgress buildingProgress = new BuildingProgress();
			
			buildingProgress.resourcesEarned.AddResourceCollection( _restaurantConfig.GetResourceRewards() );
			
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
