/*
 * Names six turbine directions, going around from Right through Left.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay.config
{
	public enum TurbineRotationType
	{
		Right,
		TopRight,
		TopLeft,
		Left,
		BottomLeft,
		BottomRight
	}
}
