/*
 * Groups application-wide signals into one injectable object so that publishers and listeners
 * share the same Signal instances; the fields are readonly, so a signal reference once taken is
 * never replaced.
 */
using Alsanor.Signals;

namespace fenlevio.application
{
	public class ApplicationSignals : IInjectable
	{
		public readonly Signal applicationLaunchSignal = new Signal ();
		/// <summary>
		/// Carries the name of the context that has finished loading.
		/// </summary>
		public readonly Signal<string> contextFinishedLoading = new Signal<string>();
		public readonly Signal<GameplayStartParameters> loadGameplaySignal = new Signal<GameplayStartParameters>();
		public readonly Signal<WorldHubStartParameter> loadWorldHubSignal = new Signal<WorldHubStartParameter>();
		public readonly Signal<GameplayResultsParameters> loadCitySignal = new Signal<GameplayResultsParameters>();
		public readonly Signal loadListOfScreensSignal = new Signal();
		public readonly Signal userInventorySavedSignal = new Signal();
		public readonly Signal userProgressSavedSignal = new Signal();
	}
}
