using System;
using System.Text;
using UnityEngine;

namespace fenlevio
{
	/// <summary>
	/// The game's log: errors, warnings and breadcrumbs (short notes of what the player did last,
	/// which give an error its context) go to the Unity log.
	/// </summary>
	public class SBDebug
	{
		private const string BREADCRUMB_PREFIX = "[Breadcrumb] ";

		protected SBDebug()
		{
		}

		public static void AddBreadcrumb(string breadcrumb)
		{
			Debug.Log(BREADCRUMB_PREFIX + breadcrumb);
		}

		public static void LogError(string message, params object[] details)
		{
			Debug.LogError(Compose(message, details));
		}

		public static void LogError(Exception exception, string message)
		{
			Debug.LogError(Compose(message, new object[] { exception }));
		}

		public static void LogWarning(string message, params object[] details)
		{
			Debug.LogWarning(Compose(message, details));
		}

		public static void LogException(Exception exception)
		{
			Debug.LogException(exception);
		}

		private static string Compose(string message, object[] details)
		{
			StringBuilder builder = new StringBuilder(message ?? string.Empty);
			if (details != null)
			{
				for (int i = 0; i < details.Length; i++)
				{
					if (details[i] != null)
					{
						builder.Append(builder.Length > 0 ? " | " : string.Empty).Append(details[i]);
					}
				}
			}
			return builder.ToString();
		}
	}
}

namespace fenlevio.application
{
	/// <summary>
	/// The same log under the name some application code imports.
	/// </summary>
	public class SBDebug : fenlevio.SBDebug
	{
		private SBDebug()
		{
		}
	}
}

namespace fenlevio.foundation
{
	/// <summary>
	/// The same log under the name some gameplay code imports.
	/// </summary>
	public class SBDebug : fenlevio.SBDebug
	{
		private SBDebug()
		{
		}
	}
}
