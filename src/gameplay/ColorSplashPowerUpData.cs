/*
 * Builds a PowerUpData typed as ColorSplash, created with this instance, and exposes it through a
 * read-only property.
 */
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class ColorSplashPowerUpData : IPowerUpData
	{
		public ColorSplashPowerUpData()
		{
		    PowerUpData data = new PowerUpData(this)
		    {
		        type = PowerUpType.ColorSplash
            };
			PowerUpData = data;
		}

		public PowerUpData PowerUpData { get; private set; }
	}
}
