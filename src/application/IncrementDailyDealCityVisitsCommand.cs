/*
 * Records a city-map visit for the daily deal: only when the feature flag is on and the queries
 * say the visit should count does it apply a transaction that increments it in user progress.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
	public class IncrementDailyDealCityVisitsCommand : BaseCommand
	{
		//  INJECTIONS
		[Inject] protected FeatureFlags _featureFlags;
		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected DailyDealQueries _dailyDealQueries;
		[Inject] protected IDateTimeService _dateTimeService;

		//  PUBLIC AND OVERRIDE FUNCTIONS
		public void Execute()
		{
			if (_featureFlags.dailyDealDialog)
			{
				IncrementCityVisits();
			}
		}

		private void IncrementCityVisits()
		{
			if (_dailyDealQueries.ShouldIncrementDailyDealCityVisit())
			{
				_userDataModel.ModifyProgress(new IncrementVisitedCityMapWithDailyDealTransaction(_dateTimeService, _dailyDealQueries));
			}
		}
	}
}
