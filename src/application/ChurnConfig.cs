/*
 * Serializable churn settings holding, for each platform, a map from node path strings to churn
 * configs for monuments in city 1, plus a config for level 40. TryGetCityOneMonumentChurnConfig
 * picks the map by runtime platform and looks up the node path's string form.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.city;

namespace fenlevio.application
{
	[Serializable]
	public class ChurnPreventionTreatmentConfig
	{
		public ChurnPreventionTreatmentType treatmentType;
		public float value;
	}

	[Serializable]
	public abstract class BaseChurnPointConfig
	{
		public ChurnPreventionTreatmentConfig treatmentConfig;
		public float intercept;
	}

	[Serializable]
	public class ChurnConfig : IConfig
	{
		public Dictionary<string, CityOneMonumentChurnConfig> cityOneMonumentChurnConfigsAndroid =
			new Dictionary<string, CityOneMonumentChurnConfig>();

		public Dictionary<string, CityOneMonumentChurnConfig> cityOneMonumentChurnConfigsiOS =
			new Dictionary<string, CityOneMonumentChurnConfig>();

		public Level40MonumentConfig level40MonumentConfig = new Level40MonumentConfig();

		/// <summary>
		/// Any node path outside city 1 returns false with a null config, without touching either
		/// dictionary.
		/// </summary>
		public bool TryGetCityOneMonumentChurnConfig(NodePath nodePath, out CityOneMonumentChurnConfig monumentChurnConfig)
		{
			if (nodePath.city != 1)
			{
				monumentChurnConfig = null;
				return false;
			}

			Dictionary<string, CityOneMonumentChurnConfig> dictionaryToRead;
			// Only the iPhone player reads the iOS map. Every other platform, the editor included,
			// reads the Android map.
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				dictionaryToRead = cityOneMonumentChurnConfigsiOS;
			}
			else
			{
				dictionaryToRead = cityOneMonumentChurnConfigsAndroid;
			}

			// The key is nodePath.ToString(), so dictionary keys must match that string form
			// exactly, or the lookup returns false.
			return dictionaryToRead.TryGetValue(nodePath.ToString(), out monumentChurnConfig);
		}
	}
}
