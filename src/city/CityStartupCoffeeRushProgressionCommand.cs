/*
 * Shows the Coffee Rush progress dialog while the user has Coffee Rush. It opens either while the
 * CoffeeRushModel flag is unset or when the coffee tier for the current beaten levels is above the
 * tier for the last-seen beaten levels.
 */
using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class CityStartupCoffeeRushProgressionCommand : AsyncCommand
	{
		[Inject]
		protected IDateTimeService _dateTimeService;
		[Inject]
		protected UserDataModel _userDataModel;
		[Inject]
		protected CityModel _cityModel;
		[Inject]
		protected ConfigService _configService;
		[Inject]
		protected CoffeeRushModel _coffeeRushModel;

		protected override IEnumerator Run()
		{
			IUserProgressReadonly progress = _userDataModel.GetProgress();
			ICoffeeRushProgress coffeeRushProgress = progress.GetCoffeeRushProgress();
			if (CoffeeRushQueries.HasCoffeeRush(coffeeRushProgress))
			{
				var coffeeRushConfig = _configService.GetConfig<CoffeeRushConfig>();
				int lastSeenBeatenLevels = coffeeRushProgress.GetLastSeenBeatenLevels();
				int lastSeenCoffeeTierIndex = coffeeRushConfig.GetCoffeeTierIndex(lastSeenBeatenLevels);
				int beatenLevels = coffeeRushProgress.GetCoffeRushBeatenLevels();
				int coffeeTierIndex = coffeeRushConfig.GetCoffeeTierIndex(beatenLevels);
				// Tiers come from the config, so beating more levels within one tier triggers
				// nothing. For example, if the config maps 4 last-seen levels to tier 0 and 7
				// beaten levels to tier 1, then 1 > 0 opens the dialog.
				bool isCurrentTierHigherThanLastSeen = coffeeTierIndex > lastSeenCoffeeTierIndex;
				bool hasApplicationStartAutoOpen = !_coffeeRushModel.hasShownAppStartCoffeeRushProgressDialog;

				//first time of each app start or on tier change, show the coffee rush progress dialog
				if (hasApplicationStartAutoOpen || isCurrentTierHigherThanLastSeen)
				{
					_coffeeRushModel.hasShownAppStartCoffeeRushProgressDialog = true;

					yield return _commandFactory.Get<ShowCoffeeRushProgressDialogCommand>().ExecuteAsync();
				}
			}
		}
	}
}
