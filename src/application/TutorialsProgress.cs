using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using UnityEngine;


namespace fenlevio.application {
	[Serializable]
	public class TutorialsProgress : ITutorialProgressReadonly {
		/// <summary>
		/// Feature and tutorial ids are plain strings, so a merge only removes exact duplicates.
		/// </summary>
		public List<string> featuresUnlocked = new List<string> ();
		public List<string> tutorialsCompleted = new List<string> ();
		/// <summary>
		/// This is subject for removal after prototype period, as the refactored tutorial system will include supplying
		/// any formerly needed data.
		/// </summary>
		public List<Deprecated_GameFeatureType> unlockedFeatures = new List<Deprecated_GameFeatureType> ();

		#region ReadonlyImplementation
		public ReadOnlyCollection<string> GetFeaturesUnlocked() {
			return this.featuresUnlocked.AsReadOnly ();
		}

		public ReadOnlyCollection<string> GetTutorialsCompleted() {
			return this.tutorialsCompleted.AsReadOnly ();
		}

		/// <summary>
		/// This is subject for removal after prototype period, as the refactored tutorial system will include supplying
		/// any formerly needed data.
		/// </summary>
		/// <returns>Returns a ReadOnlyCollection of Deprecated_GameFeatureType, which represents the features unlocked
		/// by the user.</returns>
		public ReadOnlyCollection<Deprecated_GameFeatureType> GetUnlockedFeatures() {
			return this.unlockedFeatures.AsReadOnly ();
		}
		#endregion

		#region FriendlyMergeSupport
		/// <summary>
		/// Both lists are unioned without duplicates. unlockedFeatures is not copied, so the merged
		/// result starts with an empty list there.
		/// </summary>
		public static TutorialsProgress Merge(TutorialsProgress localProgress, TutorialsProgress remoteProgress) {
			TutorialsProgress mergedProgress = new TutorialsProgress ();
			mergedProgress.featuresUnlocked = CollectionsMergeHelper.MergeWithoutDuplicates(localProgress.featuresUnlocked, remoteProgress.featuresUnlocked);
			mergedProgress.tutorialsCompleted = CollectionsMergeHelper.MergeWithoutDuplicates(localProgress.tutorialsCompleted, remoteProgress.tutorialsCompleted);

			return mergedProgress;
		}
		#endregion
	}
}
