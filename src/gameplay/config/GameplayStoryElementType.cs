/*
 * Names the story element kinds: aiming arrow, exclamation marks and scroll block.
 */
namespace fenlevio.gameplay.config
{
	public enum GameplayStoryElementType
	{
		AimingArrow,
		ExclamationMarks,
		ScrollBlock
	}
}
