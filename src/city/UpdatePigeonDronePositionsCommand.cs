/*
 * Moves the pigeon drones to the given level node bounds, or flies them all off the map when the
 * list of bounds is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.city;

namespace fenlevio.city
{
	public class UpdatePigeonDronePositionsCommand : BaseUpdatePigeonDroneEngineCommand
	{
		protected override void CallToPigeonDroneEngine(List<Bounds> levelNodeBounds)
		{
			if(levelNodeBounds.Count > 0)
			{
				_pigeonDroneEngine.UpdatePigeonDronePositions(levelNodeBounds, true); 
			}
			else
			{
				_pigeonDroneEngine.FlyPigeonDronesOffTheMap();
			}
		}
	}
}
