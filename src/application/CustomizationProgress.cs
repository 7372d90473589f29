/*
 * Tracks which hats are unlocked, which of them are still unclaimed and which one is worn, and
 * merges a local and a remote copy. Unlocked hats are combined into one list without duplicates. A
 * hat stays unclaimed only if every copy that unlocked it still lists it as unclaimed. The worn
 * hat is always taken from the local copy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace fenlevio.application
{
	[Serializable]
	public class CustomizationProgress : ICustomizationProgressReadonly
	{
		public string currentlyUsedHatId = String.Empty;
		public List<string> unlockedHatIds = new List<string>();
		/// <summary>
		/// Holds hats that are owned but not yet claimed. Merge keeps an entry here only if it is
		/// also in the merged unlocked list.
		/// </summary>
		public List<string> unclaimedHatIds = new List<string>();

		public string GetCurrentUsedHatId()
		{
			return currentlyUsedHatId;
		}


		public bool IsHatUnlocked(string hatId)
		{
			return unlockedHatIds.Contains(hatId);
		}

		public ReadOnlyCollection<string> GetUnlockedHat()
		{
			return unlockedHatIds.AsReadOnly();
		}

		public ReadOnlyCollection<string> GetUnclaimedHats()
		{
			return unclaimedHatIds.AsReadOnly();
		}

		public static CustomizationProgress Merge(CustomizationProgress localCustomizationProgress,
			CustomizationProgress remoteCustomizationProgress)
		{
			// The remote copy's worn hat is ignored, so the local choice survives a merge.
			string mergedCurrentlyUsedHatId = localCustomizationProgress.currentlyUsedHatId;

			// If either list is null, MergeWithoutDuplicates returns the other list itself, so the
			// result can share that instance with an input.
			List<string> mergedUnlockedHatIds =
				CollectionsMergeHelper.MergeWithoutDuplicates(localCustomizationProgress.unlockedHatIds,
					remoteCustomizationProgress.unlockedHatIds);

			List<string> mergedUnclaimedHatIds = new List<string>();
			foreach (string hatId in mergedUnlockedHatIds)
			{
				bool isHatUnlockedLocally = localCustomizationProgress.IsHatUnlocked(hatId);
				bool isHatUnlockedRemotely = remoteCustomizationProgress.IsHatUnlocked(hatId);

				//both have the hat
				if (isHatUnlockedLocally && isHatUnlockedRemotely)
				{
					// When both copies unlocked the hat, a claim on either side wins. A hat that
					// is unclaimed locally but claimed remotely is dropped from the merged
					// unclaimed list.
					bool isUnclibedLocally = localCustomizationProgress.IsUnclaimed(hatId);
					bool isUnclaimedRemotely = remoteCustomizationProgress.IsUnclaimed(hatId);

					//has be unclaimed in both
					if (isUnclibedLocally && isUnclaimedRemotely)
					{
						mergedUnclaimedHatIds.Add(hatId);
					}
				}
				else
				{
					// Only one copy unlocked this hat, so that copy's status alone decides. For
					// example, a hat unlocked and unclaimed only remotely stays unclaimed.
					CustomizationProgress hatOwner = null;
					if (isHatUnlockedLocally)
					{
						hatOwner = localCustomizationProgress;
					}
					else if (isHatUnlockedRemotely)
					{
						hatOwner = remoteCustomizationProgress;
					}

					if (hatOwner != null && hatOwner.IsUnclaimed(hatId))
					{
						mergedUnclaimedHatIds.Add(hatId);
					}
				}
			}

			CustomizationProgress result = new CustomizationProgress();
			result.currentlyUsedHatId = mergedCurrentlyUsedHatId;
			result.unlockedHatIds = mergedUnlockedHatIds;
			result.unclaimedHatIds = mergedUnclaimedHatIds;
			return result;
		}

		private bool IsUnclaimed(string hatId)
		{
			return unclaimedHatIds.Contains(hatId);
		}
	}
}
