/*
 * Checks the daily challenge once per second through the timer engine's signal. It subscribes in
 * OnPostConstruct and unsubscribes in OnDeconstruct. On each tick, once the city config and the
 * inventory exist, it reports a newly expired challenge with a signal and a city map update, or,
 * while the challenge is active, dispatches the time remaining.
 */
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;
using System;

namespace fenlevio.city
{
	public class DailyChallengeController : BaseCommandController
	{
		[Inject]
		protected ITimerServiceEngine _timerServiceEngine;
		[Inject]
		protected CityModel _cityModel;
		[Inject]
		protected UserDataModel _userDataModel;
		[Inject]
		protected CitySignals _citySignals;
		[Inject]
		protected IDateTimeService _dateTimeService;
		
		/// <summary>
		/// Holds the UUID of the last challenge reported as timed out, so each expiry is announced
		/// once and not on every second.
		/// </summary>
		private string _timedOutDailyChallengeUUID = string.Empty;

		protected override void OnPostConstruct()
		{
			_timerServiceEngine.perSecondUpdateSignal.AddListener(TimerTick);
		}

		protected override void OnDeconstruct()
		{
			_timerServiceEngine.perSecondUpdateSignal.RemoveListener(TimerTick);
		}

		private void TimerTick()
		{
			IUserInventoryReadonly inventory = _userDataModel.GetInventory();
			bool cityModelSetup = _cityModel.GetCityConfig() != null;

			if (cityModelSetup && inventory != null)
			{
				IDailyChallengeInventoryReadonly dailyChallengeInventory = inventory.GetDailyChallengeInventory();

				// The UUID check stops the same expiry from being dispatched again on later ticks
				// while the expired challenge is still in the inventory.
				if (dailyChallengeInventory.TimeUp(_dateTimeService.Now(DateTimeType.Local)) && _timedOutDailyChallengeUUID != dailyChallengeInventory.GetUUID())
				{
					_timedOutDailyChallengeUUID = dailyChallengeInventory.GetUUID();

					_citySignals.dailyChallengeSignals.timeUpDailyChallenge.Dispatch(_timedOutDailyChallengeUUID);
					_commandFactory.Get<UpdateCityMapCommand>().Execute();

					// Returning here skips the remaining-time tick on the tick that reports the
					// expiry.
					return;
				}

				if (dailyChallengeInventory.IsActive(_dateTimeService.Now(DateTimeType.Local)))
				{
					// For example, with a refresh at 09:00 and the time at 08:59:30, this
					// dispatches 30 seconds.
					TimeSpan remainingTime = dailyChallengeInventory.GetRefreshTime().Subtract(_dateTimeService.Now(DateTimeType.Local));
					_citySignals.dailyChallengeSignals.tickDailyChallenge.Dispatch(remainingTime);
				}
			}
		}
	}
}
