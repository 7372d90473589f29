/*
 * Serializable content listing for one city, made up of its world config and id lists for gameplay
 * backgrounds, levels, loading screens and newspaper loading screens. The getters return the live
 * lists themselves, so changes a caller makes appear in the listing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.application
{
	[Serializable]
	public class CityContentListing : ICityContentListing
	{
		public WorldCityConfig worldCityConfig;
		/// <summary>
		/// New instances start with empty lists rather than null.
		/// </summary>
		public List<string> gameplayBackgroundIds = new List<string>();
		public List<string> levels = new List<string>();
		public List<string> loadingScreenIds = new List<string>();
		public List<string> newsPaperLoadingScreenIds = new List<string>();

		public WorldCityConfig GetWorldCityConfig()
		{
			return worldCityConfig;
		}

		public List<string> GetGameplayBackgrounds()
		{
			return gameplayBackgroundIds;
		}

		public List<string> GetLoadingScreens()
		{
			return loadingScreenIds;
		}

		public List<string> GetNewsPaperLoadingScreens()
		{
			return newsPaperLoadingScreenIds;
		}

		public List<string> GetLevels()
		{
			return levels;
		}
	}
}
