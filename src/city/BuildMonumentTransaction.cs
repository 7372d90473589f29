/*
 * Builds a monument on a city node and records its build price as resources spent.
 */
namespace fenlevio.city
{
	using UnityEngine;
	using fenlevio.application;

	public class BuildMonumentTransaction : BaseCityProgressTransaction
	{

		private readonly NodePath _nodePath;
		private readonly IResourceCollectionReadonly _buildPrice;

		public BuildMonumentTransaction( NodePath nodePath, IResourceCollectionReadonly buildPrice)
		{
			_nodePath = nodePath;
			_buildPrice = buildPrice;
		}
		
		public override void Execute( CityProgress progress )
		{
			// A node that already holds building progress throws a UnityException, so the price is
			// never recorded twice for one node.
			if ( progress.GetBuildingProgress( _nodePath ) != null )
			{
				throw new UnityException( "This monument at " +_nodePath + " is built already! Can't build twice.");
			}

			BuildingProgress buildingProgress = new BuildingProgress();
			// Adds the whole price collection into the new building's spent resources.
			buildingProgress.resourcesSpent.AddResourceCollection( _buildPrice );
			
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
