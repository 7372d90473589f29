/*
 * Reads the player's world progress and the city listing, configures the hub engine first, then
 * adds pages in ascending city index, and calls RecalculatePageLayout only after the last page is
 * added. Unlocked cities get badges, a pagination dot state and missions progress, and their ids
 * are queued in the shared MiniaturesLoadingModel.
 */
using System;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.worldhub
{
	/// <summary>
	/// Fills the world hub: one page per listed city (locked past the cities unlocked), then either
	/// the generated-city pages or a coming-soon page. The miniature art of each unlocked city is
	/// queued for the MiniaturesLoadingController; missing art is marked for download.
	/// </summary>
	public class LoadCityMiniaturesCommand : BaseCommand
	{
		[Inject]
		protected UserDataModel _userDataModel;
		[Inject]
		protected ContentService _contentService;
		[Inject]
		protected ConfigService _configService;
		[Inject]
		protected IDateTimeService _dateTimeService;
		[Inject]
		protected IWorldHubEngine _worldHubEngine;
		[Inject]
		protected MiniaturesLoadingModel _miniaturesLoadingModel;

		public void Execute()
		{
			IUserProgressReadonly progress = _userDataModel.GetProgress();
			int currentCity = progress.GetWorldProgress().GetCurrentCity();
			int citiesUnlocked = progress.GetWorldProgress().GetCitiesUnlocked();
			WorldCitiesContentHelper worldCities = _contentService.GetWorldCities();
			int lastCityWithRealContent = worldCities.GetLastCityWithRealContentIndex();

			_worldHubEngine.ConfigureUI(currentCity, citiesUnlocked, lastCityWithRealContent);

			List<WorldCityConfig> listedCities = worldCities.GetWorldCityConfigs();
			// List.Sort reorders this list object in place, so pages are added by ascending city
			// index whatever order the content gives.
			listedCities.Sort((c1, c2) => c1.cityIndex.CompareTo(c2.cityIndex));

			int lastListedCity = 0;
			foreach (WorldCityConfig worldCityConfig in listedCities)
			{
				int city = worldCityConfig.cityIndex;
				// Cities before the first city index or past the last one with real content get no
				// page here.
				if (city < worldCities.GetFirstCityIndex() || city > lastCityWithRealContent)
				{
					continue;
				}
				// If no city passes the filter, this stays 0, and the coming-soon branch follows
				// unless lastCityWithRealContent is 0 or less.
				lastListedCity = Math.Max(lastListedCity, city);

				// citiesUnlocked is compared as a city index: with 3, cities up to 3 get unlocked
				// pages and city 4 a locked one.
				if (city > citiesUnlocked)
				{
					_worldHubEngine.AddLockedMiniature(worldCityConfig);
					continue;
				}

				AddUnlockedMiniature(worldCityConfig, currentCity, progress);
			}

			if (lastListedCity >= lastCityWithRealContent)
			{
				int firstGenSrcCity = WorldCitiesContentHelper.FIRST_GEN_SRC_CITY;
				int lastCityUnlockedFromTime = Math.Max(citiesUnlocked, GetLastCityUnlockedFromTime());
				// Page starts step by MINIATURES_PER_PAGE from FIRST_GEN_SRC_CITY up to
				// lastCityUnlockedFromTime; if that is below the first generated city, no page is
				// added.
				for (int startCity = firstGenSrcCity; startCity <= lastCityUnlockedFromTime; startCity += WorldHubEngine.MINIATURES_PER_PAGE)
				{
					_worldHubEngine.AddGenSrcPage(startCity, citiesUnlocked, lastCityUnlockedFromTime, progress);
				}
				_miniaturesLoadingModel.shouldLoadGenSrcMiniatures = true;
			}
			else
			{
				_worldHubEngine.AddComingSoonMiniature();
			}

			_worldHubEngine.RecalculatePageLayout();
		}

		private void AddUnlockedMiniature(WorldCityConfig worldCityConfig, int currentCity, IUserProgressReadonly progress)
		{
			int city = worldCityConfig.cityIndex;
			string cityId = worldCityConfig.cityId;

			CityBadgeCollection cityBadges = null;
			// Badges are only computed when the city's content is available and its config loads;
			// otherwise cityBadges stays null and the city cannot be Mastered.
			if (_contentService.HasCityAvailable(cityId))
			{
				CityConfig cityConfig = _contentService.GetCityConfig(city);
				if (cityConfig != null)
				{
					cityBadges = _commandFactory.Get<GetCityBadgeCollectionCommand>().Execute(city, cityConfig, cityConfig.GetFullCityNodeCounts());
				}
			}

			// Current takes priority over Mastered; Mastered needs at least one badge and a total
			// completion of 100 or more.
			PaginationDotState state = PaginationDotState.Available;
			if (city == currentCity)
			{
				state = PaginationDotState.Current;
			}
			else if (cityBadges != null && cityBadges.badges.Count > 0 && cityBadges.GetTotalCompletionPercentage() >= 100)
			{
				state = PaginationDotState.Mastered;
			}

			_worldHubEngine.AddMiniature(new WorldhubAddMiniatureData()
			{
				cityIndex = city,
				isInteractable = true,
				isDownloadable = true,
				cityMiniature = null,
				worldCityConfig = worldCityConfig,
				cityBadges = cityBadges,
				missionsProgress = progress.GetCityProgress(city).GetMissionsProgress(),
			}, state);

			// The art arrives later through the MiniaturesLoadingController.
			if (!_miniaturesLoadingModel.miniaturesToLoad.Contains(cityId))
			{
				// The Contains check keeps each city id in the queue only once when Execute runs
				// again.
				_miniaturesLoadingModel.miniaturesToLoad.Add(cityId);
			}
			if (!_contentService.HasCityMiniatureAvailable(cityId))
			{
				_contentService.MarkCityMiniatureForDownload(cityId);
			}
		}

		/// <summary>
		/// Generated cities open one by one on the time-locked cadence; 0 when it is off.
		/// </summary>
		private int GetLastCityUnlockedFromTime()
		{
			TimeLockedLevelsCadence cadence = _configService.GetConfig<TimeLockedLevelsConfig>().cadence;
			// A missing, disabled or non-positive cadence gives 0, which the caller's Math.Max
			// turns into plain citiesUnlocked.
			if (cadence == null || !cadence.isEnabled || cadence.timeBetweenCities <= 0)
			{
				return 0;
			}

			long now = DateTimeHelper.DateTimeToUnixTimeStamp(_dateTimeService.Now(DateTimeType.Utc));
			long sinceStart = now - cadence.startUnixTimestamp;
			// Before the cadence start time, no city counts as unlocked by time.
			if (sinceStart < 0)
			{
				return 0;
			}

			// One city per full timeBetweenCities elapsed, capped at lastCity: with startCity 10,
			// an interval of 86400 and 200000 elapsed, this gives 10 + 2 = 12.
			long city = cadence.startCity + sinceStart / cadence.timeBetweenCities;
			return (int) Math.Min(city, cadence.lastCity);
		}
	}
}
