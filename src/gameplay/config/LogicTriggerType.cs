/*
 * Events that trigger level logic, with fixed values and None as -1.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay.config
{
	public enum LogicTriggerType
	{
		None = -1,
		LevelStart = 0,
		ShotFinished = 1,
		LateLevelStart = 2,
		ScrollComplete = 3,
	}
}
