/*
 * Builds a PowerUpData typed as Arrow, created with this instance, and exposes it through a
 * read-only property.
 */
using UnityEngine;

using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class ArrowPowerUpData : IPowerUpData
	{
		public ArrowPowerUpData()
		{
		    PowerUpData data = new PowerUpData(this)
		    {
		        type = PowerUpType.Arrow
            };
			PowerUpData = data;
		}

		public PowerUpData PowerUpData { get; private set; }
	}
}
