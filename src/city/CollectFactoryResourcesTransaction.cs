/*
 * Credits resources collected from a built factory and moves the factory's lastTimeUsed to the
 * collect time supplied by the caller.
 */
namespace fenlevio.city
{
	using System;
	using UnityEngine;
	using fenlevio.application;

	public class CollectFactoryResourcesTransaction : BaseCityProgressTransaction
	{
		private NodePath _nodePath;
		private readonly Resource _collectedResource;
		private readonly DateTime _collectTime;

		public CollectFactoryResourcesTransaction( NodePath nodePath, Resource collectedResource, DateTime collectTime)
		{
			_nodePath = nodePath;
			_collectedResource = collectedResource;
			_collectTime = collectTime;
		}
		
		public override void Execute( CityProgress progress )
		{
			var buildingProgress = progress.GetWritableBuildingProgress( _nodePath );

			// A node with no progress, or with progress that has no factory part, throws a
			// UnityException before anything is credited.
			if ( buildingProgress == null || buildingProgress.factoryProgress == null )
			{
				throw new UnityException( "This factory is not built yet " +_nodePath + "! Can't collect resources.");
			}
			
			buildingProgress.resourcesEarned.AddResource( _collectedResource );
			// The time is taken from the caller rather than read from a clock here.
			buildingProgress.factoryProgress.lastTimeUsed = _collectTime;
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
