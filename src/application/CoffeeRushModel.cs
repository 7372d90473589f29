/*
 * Injectable holder of two flags for the app-start coffee rush dialogs.
 */
namespace fenlevio.application
{
	public class CoffeeRushModel : IInjectable
	{
		public bool hasShownAppStartCoffeeRushProgressDialog;
		public bool hasShownAppStartCoffeeRushInfoDialog;
	}
}
