/*
 * Shows the Coffee Rush info dialog only while the CoffeeRushModel flag is still unset and the
 * user's Coffee Rush progress is in its qualification phase by the date service's clock. Setting
 * the flag stops later runs from showing it again.
 */
using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class CityStartupAutoOpenCoffeeRushInfoCommand : AsyncCommand
	{
		[Inject]
		protected IDateTimeService _dateTimeService;
		[Inject]
		protected UserDataModel _userDataModel;
		[Inject]
		protected CoffeeRushModel _coffeeRushModel;

		protected override IEnumerator Run()
		{
			IUserProgressReadonly progress = _userDataModel.GetProgress();
			ICoffeeRushProgress coffeeRushProgress = progress.GetCoffeeRushProgress();
			bool hasShownOnAppStart = _coffeeRushModel.hasShownAppStartCoffeeRushInfoDialog;

			//first time of each app start show the coffee rush info dialog
			if (!hasShownOnAppStart && CoffeeRushQueries.IsInQualificationPhase(coffeeRushProgress, _dateTimeService))
			{
				// The flag is set before the dialog is awaited, so it stays set even if the dialog
				// never finishes.
				_coffeeRushModel.hasShownAppStartCoffeeRushInfoDialog = true;

				yield return _commandFactory.Get<ShowCoffeeRushInfoDialogCommand>().ExecuteAsync();
			}
		}
	}
}
