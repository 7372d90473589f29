namespace fenlevio.worldhub
{
	using UnityEngine;

	/// <summary>
	/// The city badges panel of the world hub: shows the badges of the city whose page is in view
	/// and follows the paging; pages without badges (locked, coming soon, not downloaded) hide it.
	/// </summary>
	public class WorldHubCityBadgesPanel : CityBadgesPanel
	{
		private WorldHubEngine _worldHubEngine;
		private int _shownPage = -1;

		public void Configure(WorldHubEngine worldHubEngine)
		{
			if (_worldHubEngine == null)
			{
				worldHubEngine.pagination.CurrentPageIndexSignal.AddListener(HandleCurrentPageIndexChanged);
			}
			_worldHubEngine = worldHubEngine;
			ShowPage(worldHubEngine.pagination.GetCurrentPage());
		}

		private void HandleCurrentPageIndexChanged(float pageIndex)
		{
			int page = Mathf.RoundToInt(pageIndex);
			if (page != _shownPage)
			{
				ShowPage(page);
			}
		}

		private void ShowPage(int pageIndex)
		{
			_shownPage = pageIndex;
			HideTooltip();
			WorldhubAddMiniatureData data = _worldHubEngine.GetMiniatureData(pageIndex);
			string cityName = null;
			if (data.worldCityConfig != null && !string.IsNullOrEmpty(data.worldCityConfig.cityLocaKey))
			{
				cityName = L.Format(data.worldCityConfig.cityLocaKey);
			}
			base.Configure(data.cityBadges, data.missionsProgress, cityName);
		}
	}
}
