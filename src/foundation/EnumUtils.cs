using System;
using System.Collections.Generic;

namespace fenlevio
{
	/// <summary>
	/// Enum values by name, for configs that store enums as strings.
	/// </summary>
	public static class EnumUtils
	{
		/// <summary>
		/// Every value of T in declaration-value order.
		/// </summary>
		public static List<T> GetValues<T>()
		{
			List<T> result = new List<T>();
			foreach (object value in Enum.GetValues(typeof(T)))
			{
				result.Add((T)value);
			}
			return result;
		}

		/// <summary>
		/// The value named name; an unknown or empty name logs a warning and gives default(T).
		/// </summary>
		public static T GetEnum<T>(string name)
		{
			try
			{
				return (T)Enum.Parse(typeof(T), name);
			}
			catch (Exception)
			{
				SBDebug.LogWarning("Unknown " + typeof(T).Name + " value", name);
				return default(T);
			}
		}

		public static bool TryParseEnum<T>(string name, out T value) where T : struct
		{
			if (string.IsNullOrEmpty(name))
			{
				value = default(T);
				return false;
			}
			return Enum.TryParse(name, out value);
		}
	}
}
