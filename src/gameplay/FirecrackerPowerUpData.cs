/*
 * Builds a PowerUpData typed as Firecracker, created with this instance, and exposes it through a
 * read-only property.
 */
using UnityEngine;

using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class FirecrackerPowerUpData : IPowerUpData
	{
		public FirecrackerPowerUpData()
		{
		    PowerUpData data = new PowerUpData(this)
			{
				type = PowerUpType.Firecracker
			};
			PowerUpData = data;
		}

		public PowerUpData PowerUpData { get; private set; }
	}
}
