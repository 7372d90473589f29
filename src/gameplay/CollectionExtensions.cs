using System;
using System.Collections.Generic;

namespace fenlevio.gameplay
{
	public static class CollectionExtensions
	{
		/// <summary>
		/// A random element, each picked with a chance proportional to its weight; elements of
		/// weight zero or less are never picked unless all are, then any is. The list must not be
		/// empty.
		/// </summary>
		public static T WeightedRandomElement<T>(this List<T> list, Func<T, float> weight)
		{
			float total = 0f;
			var weights = new float[list.Count];
			for (int i = 0; i < list.Count; i++)
			{
				weights[i] = Math.Max(weight(list[i]), 0f);
				total += weights[i];
			}

			if (total <= 0f)
			{
				return list[UnityEngine.Random.Range(0, list.Count)];
			}

			float pick = UnityEngine.Random.Range(0f, total);
			for (int i = 0; i < list.Count; i++)
			{
				if (weights[i] <= 0f)
				{
					continue;
				}

				pick -= weights[i];
				if (pick <= 0f)
				{
					return list[i];
				}
			}

			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (weights[i] > 0f)
				{
					return list[i];
				}
			}

			return list[list.Count - 1];
		}

		/// <summary>
		/// Removes a random element and returns it; the list must not be empty.
		/// </summary>
		public static T PopAny<T>(this List<T> list)
		{
			int index = UnityEngine.Random.Range(0, list.Count);
			T element = list[index];
			list.RemoveAt(index);
			return element;
		}

		/// <summary>
		/// The element with the highest score; the first one wins a tie. The list must not be
		/// empty.
		/// </summary>
		public static T Best<T>(this List<T> list, Func<T, float> score)
		{
			T best = list[0];
			float bestScore = score(best);
			for (int i = 1; i < list.Count; i++)
			{
				float current = score(list[i]);
				if (current > bestScore)
				{
					best = list[i];
					bestScore = current;
				}
			}

			return best;
		}

		/// <summary>
		/// Some element of the set, without removing it; the set must not be empty.
		/// </summary>
		public static T GetElement<T>(this HashSet<T> set)
		{
			using (var enumerator = set.GetEnumerator())
			{
				enumerator.MoveNext();
				return enumerator.Current;
			}
		}
	}
}
