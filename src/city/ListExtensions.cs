using System.Collections.Generic;

namespace fenlevio
{
	/// <summary>
	/// Random picks on lists, drawn from UnityEngine.Random so a seeded state repeats them.
	/// </summary>
	public static class ListExtensions
	{
		/// <summary>
		/// A random element; the list must not be empty.
		/// </summary>
		public static T Any<T>(this List<T> list)
		{
			return list[UnityEngine.Random.Range(0, list.Count)];
		}

		/// <summary>
		/// Shuffles in place (Fisher-Yates).
		/// </summary>
		public static void Shuffle<T>(this List<T> list)
		{
			for (int i = list.Count - 1; i > 0; i--)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				T swap = list[i];
				list[i] = list[j];
				list[j] = swap;
			}
		}
	}
}
