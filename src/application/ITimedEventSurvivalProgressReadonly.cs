/*
 * Read-only survival progress: the number of levels beaten and a fallback flag.
 */
namespace fenlevio.application
{
	public interface ITimedEventSurvivalProgressReadonly
	{
		int GetNumberOfLevelsBeaten();
		bool ShouldFallback();
	}
}
