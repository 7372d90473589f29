using System;
using System.Globalization;
using System.Text;

namespace fenlevio
{
	/// <summary>
	/// Text lookup: the screens pass a LocaKeys key (and the values for its placeholders) and get
	/// the text to show. The translation tables are assets that are not in the repository, so a
	/// key shows as itself, followed by its arguments.
	/// </summary>
	public static class L
	{
		public static string Format(string key, params object[] args)
		{
			if (key == null)
			{
				return string.Empty;
			}
			if (args == null || args.Length == 0)
			{
				return key;
			}
			StringBuilder builder = new StringBuilder(key);
			for (int i = 0; i < args.Length; i++)
			{
				builder.Append(' ').Append(Convert.ToString(args[i], CultureInfo.InvariantCulture));
			}
			return builder.ToString();
		}

		/// <summary>
		/// A whole number with thousands separators, e.g. 12345 gives "12,345".
		/// </summary>
		public static string FormatNumber(long number)
		{
			return number.ToString("N0", CultureInfo.InvariantCulture);
		}
	}
}
