using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace fenlevio.application
{
	public static class CollectionsMergeHelper
	{
		/// <summary>
		/// Merges two Dictionaries. Will call mergeFunc whenever there is a key conflict.
		/// If mergeFunc is null and there is a key conflict an exception is thrown.
		/// </summary>
		public static Dictionary<TKey, TValue> MergeWithoutConflictHandling<TKey, TValue>(Dictionary<TKey, TValue> dict1,
			Dictionary<TKey, TValue> dict2, MergeWithoutConflictHandlingFunc<TValue> mergeFunc)
		{
			// A null side returns the other dictionary itself, not a copy. If both are null, the
			// result is null.
			if (dict1 == null)
			{
				return dict2;
			}

			if (dict2 == null)
			{
				return dict1;
			}

			// Entries from dict1 are copied first, so on a conflict mergeFunc receives the dict1
			// value first.
			Dictionary<TKey, TValue> mergedDict = new Dictionary<TKey, TValue>(dict1);

			foreach (var elementFromDict2 in dict2)
			{
				if (mergedDict.ContainsKey(elementFromDict2.Key))
				{
					if (mergeFunc == null)
					{
						// Throws only when a key really conflicts, so a null mergeFunc works when
						// the keys are disjoint.
						throw new UnityException("Merge function is missing");
					}

					mergedDict[elementFromDict2.Key] = mergeFunc(mergedDict[elementFromDict2.Key], elementFromDict2.Value);
				}
				else
				{
					mergedDict.Add(elementFromDict2.Key, elementFromDict2.Value);
				}
			}

			return mergedDict;
		}

		public delegate T MergeWithoutConflictHandlingFunc<T>(T value1, T value2);

		/// <summary>
		/// Merges with customly defined way of conflict handling. 
		/// </summary>
		public static bool MergeWithConflictHandling<TKey, TValue>(Dictionary<TKey, TValue> dict1,
			Dictionary<TKey, TValue> dict2, out Dictionary<TKey, TValue> result,
			MergeWithConflictHandlingFunc<TValue> mergeFunc)
		{
			// A failed merge leaves result null, and no partial dictionary is returned.
			result = null;
			Dictionary<TKey, TValue> mergedResult = new Dictionary<TKey, TValue>();

			// Builds the key union with List.Contains, which is quadratic in the key count, but it
			// keeps dict1's key order first.
			List<TKey> keys = new List<TKey>(dict1.Keys);
			foreach (TKey key in dict2.Keys)
			{
				if (!keys.Contains(key))
				{
					keys.Add(key);
				}
			}

			foreach (TKey key in keys)
			{
				TValue value1;
				dict1.TryGetValue(key, out value1);

				TValue value2;
				dict2.TryGetValue(key, out value2);

				TValue mergedValue;
				bool mergeSuccessfull = false;
				//if value1 or value2 is null since e.g. the key does not exist there, then there can't be a conflict
				if (value1 == null && value2 != null)
				{
					mergedValue = value2;
					mergeSuccessfull = true;
				}
				else if (value2 == null && value1 != null)
				{
					mergedValue = value1;
					mergeSuccessfull = true;
				}
				else
				{
					if (mergeFunc == null)
					{
						throw new UnityException("Merge function is missing");
					}

					mergeSuccessfull = mergeFunc(value1, value2, out mergedValue);
				}

				// The first failing key aborts the whole merge and returns false.
				if (!mergeSuccessfull)
				{
					return false;
				}

				mergedResult[key] = mergedValue;
			}

			result = mergedResult;
			return true;
		}

		public delegate bool MergeWithConflictHandlingFunc<T>(T value1, T value2, out T result);

		/// <summary>
		/// Merges two lists. Can be used when T does not implement IEquatable. Also removes all duplicates.
		/// </summary>
		public static List<T> MergeWithoutDuplicates<T>(List<T> list1, List<T> list2)
		{
			if (list1 == null)
			{
				return list2;
			}

			if (list2 == null)
			{
				return list1;
			}

			List<T> mergedList = new List<T>(list1);
			mergedList.AddRange(list2);

			// Distinct uses the default equality, which for classes without overrides means
			// reference equality. It keeps the first occurrence in order.
			return mergedList.Distinct().ToList();
		}
	}
}
