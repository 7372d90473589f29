/*
 * Hinge kinds with fixed integer values; None is -1, outside the 0-based real kinds.
 */
namespace fenlevio.gameplay.config
{
	public enum HingeType
	{
		None = -1,
		Normal = 0,
		Helicopter = 1,
		Sliding = 2
	}
}
