/*
 * Compile-time counts of seconds per minute and hours per day.
 */
namespace fenlevio
{
	public static class Constants
	{
		public const int SECONDS_PER_MINUTE = 60;
		public const int HOURS_PER_DAY = 24;
	}
}
