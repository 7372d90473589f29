/*
 * Names the states of level scrolling, including waiting for the overview and reaching the
 * ceiling.
 */
namespace fenlevio.gameplay
{
	public enum LevelScrollState
	{
		WaitingForOverviewToFinish,
		NotTriggered,
		Triggered,
		Moving,
		ReachedCeiling
	}
}
