using UnityEngine;
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.worldhub
{
	/// <summary>Holds the data for a progress node</summary>
	public struct WorldhubAddMiniatureData
	{
		/// <summary>the index of this city</summary>
		public int cityIndex;

		/// <summary>if this mini can be tapped to transition to the city</summary>
		public bool isInteractable;

		/// <summary>if this city can be downloaded and become playable</summary>
		public bool isDownloadable;

		/// <summary>the asset impl that encapsulates the miniature of this city</summary>
		public CityMiniatureContainer cityMiniature;

		/// <summary>City config associated with a given city</summary>
		public WorldCityConfig worldCityConfig;

		/// <summary>Collection of City Badges for a given city</summary>
		public CityBadgeCollection cityBadges;

		/// <summary>IMissionsProgress determines if mission is achieved.</summary>
		public IMissionsProgressReadonly missionsProgress;
	}
}
