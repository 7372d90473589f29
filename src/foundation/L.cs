using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace fenlevio
{
	/// <summary>
	/// Text lookup: the screens pass a LocaKeys key (and arguments for its placeholders) and get
	/// the text to show. The translation tables live with the assets, not in the repository; a
	/// key with no text shows as the key, followed by its arguments.
	/// </summary>
	public static class L
	{
		private static readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

		public static string Format(string key, params object[] args)
		{
			if (key == null)
			{
				return string.Empty;
			}

			string text;
			if (!_texts.TryGetValue(key, out text))
			{
				return KeyWithArguments(key, args);
			}
			if (args == null || args.Length == 0)
			{
				return text;
			}
			try
			{
				return string.Format(CultureInfo.InvariantCulture, text, args);
			}
			catch (FormatException)
			{
				SBDebug.LogWarning("Text does not fit its arguments", key);
				return text;
			}
		}

		/// <summary>
		/// A whole number with thousands separators, e.g. 12345 gives "12,345".
		/// </summary>
		public static string FormatNumber(long number)
		{
			return number.ToString("N0", CultureInfo.InvariantCulture);
		}

		private static string KeyWithArguments(string key, object[] args)
		{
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
	}
}
