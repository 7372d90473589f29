/*
 * Config lookup that returns a PowerUpDescriptionConfigEntry for a given PowerUpType.
 */
using fenlevio.gameplay.config;

namespace fenlevio.application
{
	public interface IPowerUpDescriptionConfig : IInjectable
	{
		PowerUpDescriptionConfigEntry GetDescriptionForType(PowerUpType type);
	}
}
