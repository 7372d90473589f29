/*
 * Holds the balloons and the highest rounded height already counted toward the objective.
 */
using System.Collections.Generic;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class ObjectiveBalloonModel : IInjectable
	{
		public List<ObjectiveBalloonData> balloons = new List<ObjectiveBalloonData>(1);
		public int currentHighestHeight;
	}
}
