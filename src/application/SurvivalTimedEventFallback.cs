/*
 * Value type that holds a fallback flag and two integers, from and to; the default value has
 * hasFallback set to false.
 */
namespace fenlevio.application
{
	public struct SurvivalTimedEventFallback
	{
		public bool hasFallback;
		public int from;
		public int to;
	}
}
