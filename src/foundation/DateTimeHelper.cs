using System;

namespace fenlevio
{
	/// <summary>
	/// Unix timestamps (seconds since 1970-01-01 UTC) from and to DateTime.
	/// </summary>
	public static class DateTimeHelper
	{
		private static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static DateTime UnixTimeStampToDateTime(long unixTimeStamp)
		{
			return UNIX_EPOCH.AddSeconds(unixTimeStamp);
		}

		/// <summary>
		/// A local time is converted to UTC first; a time of unspecified kind counts as UTC.
		/// </summary>
		public static long DateTimeToUnixTimeStamp(DateTime dateTime)
		{
			DateTime utc = dateTime.Kind == DateTimeKind.Local ? dateTime.ToUniversalTime() : dateTime;
			return (long)Math.Floor((utc - UNIX_EPOCH).TotalSeconds);
		}
	}
}
