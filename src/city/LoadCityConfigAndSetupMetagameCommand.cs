/*
 * Prepares the city model for the player's current city. It reads the current city config, the
 * world city config and the general config objects, and swaps in a city-specific override config
 * when one is enabled. It then applies monument and builder overrides and passes everything, with
 * the player's progress, into CityModel.Setup.
 */
using System;
using UnityEngine;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;


namespace fenlevio.city
{
	public class LoadCityConfigAndSetupMetagameCommand : BaseCommand
	{
		[Inject]
		protected ContentService _contentService;

		[Inject]
		protected CityModel _cityModel;

		[Inject]
		protected UserDataModel _userDataModel;

		[Inject]
		protected ConfigService _configService;


		public void Execute()
		{
			CityConfig cityConfig = _contentService.GetCurrentCityConfig();
			int currentCity = _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity();
			WorldCityConfig worldCityConfig = _contentService.GetWorldCities().GetCityContentForIndex(currentCity).GetWorldCityConfig();
			// Node counts come from the config as it is before any override swap or patching.
			FullCityNodeCounts cityNodeCounts = cityConfig.GetFullCityNodeCounts();

			BalancingGeneralConfig balancingGeneralConfig = _configService.GetConfig<BalancingGeneralConfig>();
			ContentOverridesConfig contentOverrides = _configService.GetConfig<ContentOverridesConfig>();
			TimeLockedLevelsConfig timeLockedLevelsConfig = _configService.GetConfig<TimeLockedLevelsConfig>();

			// check for city specific overrides next
			string cityId = _commandFactory.Get<GetCurrentCityIdCommand>().Execute();
			CityConfigOverrideWrapper cityConfigOverrideWrapper = contentOverrides.GetCityConfigOverride(cityId);
			// When enabled, the override replaces the whole city config, not just single fields.
			if (cityConfigOverrideWrapper.isEnabled)
			{
				cityConfig = cityConfigOverrideWrapper.cityConfig;
			}

			// apply overrides to monument configs
			bool needsClone = CityContentOverridesHelper.PatchMonumentOverrides(ref cityConfig.monuments, contentOverrides, true);
			bool needsClonedBuilder = CityContentOverridesHelper.PatchBuilderOverrides(ref cityConfig, contentOverrides, true);
			// The results of the first pass, run with true, decide whether to clone; the same
			// patches then run again with false on the clone.
			if (needsClone || needsClonedBuilder)
			{
				// we apply the overrides on a clone in order to avoid the logic above from affecting the actual city config which is basically a cache
				cityConfig = JsonUtility.FromJson<CityConfig>(JsonUtility.ToJson(cityConfig));
				CityContentOverridesHelper.PatchMonumentOverrides(ref cityConfig.monuments, contentOverrides, false);
				CityContentOverridesHelper.PatchBuilderOverrides(ref cityConfig, contentOverrides, false);
			}

			DateTime lastDatetimeChecked = _userDataModel.GetProgress().GetTimeLockedLevelsProgress().GetLastServerTimeCheckedForTimeLockedMonuments();
			// Setup receives the patched clone when any patch was needed; otherwise it receives
			// the original or city override config unchanged.
			_cityModel.Setup(currentCity, cityConfig, worldCityConfig, cityNodeCounts, _userDataModel.GetProgress().GetCurrentCityProgress(),
				_userDataModel.GetProgress().GetTutorialProgress(), balancingGeneralConfig, contentOverrides, lastDatetimeChecked, timeLockedLevelsConfig);
		}
	}
}
