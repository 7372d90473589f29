/*
 * Marks a roadblock node as built by storing an empty BuildingProgress at its path. The presence
 * of any progress there is what the duplicate check looks for.
 */
using fenlevio.application;
using UnityEngine;

namespace fenlevio.city
{	
	public class BuildRoadblockTransaction : BaseCityProgressTransaction
	{

		private readonly NodePath _nodePath;

		public BuildRoadblockTransaction( NodePath nodePath)
		{
			_nodePath = nodePath;
		}
		
		public override void Execute( CityProgress progress )
		{
			
			// A second build at the same node throws a UnityException.
			if ( progress.GetBuildingProgress( _nodePath ) != null )
			{
				throw new UnityException( "This roadblock at " +_nodePath + " is built already! Can't build twice.");
			}
			
			BuildingProgress buildingProgress = new BuildingProgress();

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
