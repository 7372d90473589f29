/*
 * Builds a PowerUpData typed as FireBomb, created with this instance, and exposes it through a
 * read-only property.
 */
using UnityEngine;

using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class FireBombPowerUpData : IPowerUpData 
	{
		public FireBombPowerUpData()
		{
		    PowerUpData data = new PowerUpData(this)
			{
				type = PowerUpType.FireBomb
			};
			PowerUpData = data;
		}

		public PowerUpData PowerUpData { get; private set; }
	}
}
