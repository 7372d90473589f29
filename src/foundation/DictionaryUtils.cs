using System.Collections.Generic;

namespace fenlevio
{
	public static class DictionaryUtils
	{
		/// <summary>
		/// Reads a config dictionary keyed by the names of an enum's values (JSON keys are
		/// strings). A missing key logs a warning and gives default(TValue).
		/// </summary>
		public static TValue GetFromDictionary<TKey, TValue>(Dictionary<string, TValue> dictionary, TKey key)
		{
			TValue value;
			string name = key.ToString();
			if (dictionary == null || !dictionary.TryGetValue(name, out value))
			{
				SBDebug.LogWarning("No dictionary entry for key", name);
				return default(TValue);
			}
			return value;
		}
	}
}
