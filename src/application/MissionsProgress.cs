/*
 * Keeps city badge progress in a dictionary keyed by each badge type's string name, and creates an
 * empty entry the first time a badge is looked up, so callers always get an object back. Merge
 * builds a new instance whose dictionary combines both inputs, using CityBadgeProgress.Merge for
 * each entry.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application
{
	public class MissionsProgress : IMissionsProgressReadonly
	{

		/// <summary>
		/// Keys come from the enum's ToString and are compared ordinally, so case matters.
		/// </summary>
		public Dictionary<string, CityBadgeProgress> cityBadgesProgress = new Dictionary<string, CityBadgeProgress> (StringComparer.Ordinal);

		public MissionsProgress ()
		{
			
		}

		/// <summary>
		/// Even this read-only view adds an empty entry when the badge has none yet.
		/// </summary>
		public ICityBadgeProgressReadonly GetCityBadgeProgress (CityBadge.Type badgeType)
		{
			return GetWritableCityBadgeProgress (badgeType);
		}

		public CityBadgeProgress GetWritableCityBadgeProgress (CityBadge.Type badgeType)
		{
			string key = badgeType.ToString ();
			if (!cityBadgesProgress.ContainsKey (key)) {
				cityBadgesProgress [key] = new CityBadgeProgress ();
			}

			return cityBadgesProgress [key];
		}

		public static MissionsProgress Merge (MissionsProgress progress1, MissionsProgress progress2)
		{
			MissionsProgress merged = new MissionsProgress ();
			merged.cityBadgesProgress = CollectionsMergeHelper.MergeWithoutConflictHandling (
				                            progress1.cityBadgesProgress,
				                            progress2.cityBadgesProgress,
				                            CityBadgeProgress.Merge);
			return merged;
		}
	}
}
