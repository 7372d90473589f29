/*
 * Holds two coin costs for extra shots: a default cost and a random cost.
 */
namespace fenlevio.application
{
	using System;

	[Serializable]
	public class ExtraShotsConfig : IConfig
	{
		public int defaultCost = 100;
		public int randomCost = 125;
	}
}
