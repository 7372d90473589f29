/*
 * Names an iron magnet's on/off state and its strength level.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay.config
{
	public enum IronMagnetState
	{
		Off,
		On,
		AlwaysOn
	}

	public enum IronMagnetStrength
	{
		Light,
		Medium,
		Heavy
	}
}
