/*
 * Serializable quality settings: a RAM threshold per profile name, and per-profile maps from
 * setting names to untyped values that readers must cast.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application
{
	[Serializable]
	public class QualityOptionsConfig : IConfig
	{
		public Dictionary<string, int> ramThresholdsForProfiles = new Dictionary<string, int>();
		public Dictionary<string, Dictionary<string, object>> profiles = new Dictionary<string, Dictionary<string, object>>();
	}
}
