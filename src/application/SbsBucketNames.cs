/*
 * String constants that name the inventory bucket, the progress bucket and the command bucket.
 */
namespace fenlevio.application
{
	public static class SbsBucketNames
	{
		public const string USER_INVENTORY = "user_inventory";
		public const string USER_PROGRESS = "user_progress";
		public const string COMMAND = "Command";
	}
}
