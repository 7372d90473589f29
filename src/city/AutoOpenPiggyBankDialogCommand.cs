/*
 * Decides whether to open the piggy bank dialog automatically. Run first waits for any pending
 * reveal dialog. Then, only when server time is initialized and a piggy bank exists, it checks
 * three triggers: a new bank's first auto-open, a regular interval that has elapsed with enough
 * coins, and a maxed-out amount not yet shown. Each trigger that fires registers a transaction in
 * user progress before the dialog is shown.
 */
using System;
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class AutoOpenPiggyBankDialogCommand : BaseAsyncCommand
	{
		[Inject]
		protected ConfigService _configService;
		[Inject]
		protected UserDataModel _userDataModel;

		[Inject]
		protected IReachabilityService _reachabilityService;

		[Inject]
		protected IDateTimeService _dateTimeService;

		/// <summary>
		/// Starts Run as a coroutine, so callers can yield on the returned Coroutine until the
		/// dialogs finish.
		/// </summary>
		public Coroutine ExecuteAsync()
		{
			return StartCoroutine(Run());
		}

		public IEnumerator Run()
		{
			var userProgress = _userDataModel.GetProgress();
			var piggyBankProgress = userProgress.GetPiggyBankProgress();

			if (piggyBankProgress.IsInProgressOfOpeningPiggyBank())
			{
				yield return _commandFactory.Get<ShowPiggyBankRevealDialogCommand>().ExecuteAsync();
			}

			if (_dateTimeService.IsServerTimeInitialized() && piggyBankProgress.HasPiggyBank())
			{
				var progress = _userDataModel.GetProgress().GetPiggyBankProgress();

				var config = _configService.GetConfig<PiggyBankConfig>();

				var now = _dateTimeService.Now(DateTimeType.Server);

				bool hasToShowFirstAutoOpenOfNewPiggyBank = progress.HasToShowFirstAutoOpenOfNewPiggyBank();
				if (hasToShowFirstAutoOpenOfNewPiggyBank)
				{
					_userDataModel.ModifyProgress(new RegisterFirstAutoOpenOfNewPiggyBankTransaction());
				}

				var timeOfLastAutoOpen = progress.GetTimeOfLastAutoOpen();
				var frequency = config.autoOpenFrequency;
				// Frequency is compared against hours. For example, a last auto-open 30 hours ago
				// with a frequency of 24 qualifies, but only if the amount also reaches
				// minRewardThreshold.
				var hoursSinceLastAutoOpen = now.Subtract(timeOfLastAutoOpen).TotalHours;

				var hasEnoughCoinsForPurchase = progress.GetPiggyBankAmount() >= config.minRewardThreshold;
				var shouldShowNextRegularAutoOpen = hoursSinceLastAutoOpen >= frequency && hasEnoughCoinsForPurchase;

				if (shouldShowNextRegularAutoOpen)
				{
					_userDataModel.ModifyProgress(new RegisterPiggyBankAutoOpenTransaction(_dateTimeService));
				}

				var hasMaxedOutRewardAmount = progress.GetPiggyBankAmount() >= config.maxRewardThreshold;
				var hasShownMaxedOutAutoOpen = progress.HasShownMaxedOutAutoOpen();
				// This trigger fires only while the bank has not yet been registered as shown at
				// its maxed-out amount; the transaction below sets that registration.
				var shouldShowMaxedOutAutoOpen = (hasMaxedOutRewardAmount && !hasShownMaxedOutAutoOpen);

				if (shouldShowMaxedOutAutoOpen)
				{
					_userDataModel.ModifyProgress(new RegisterHasShownMaxedOutPiggyBankAutoOpenTransaction());
				}

				// The triggers are evaluated independently, so several can fire in one pass, yet
				// they still produce one tracking event and one dialog.
				if (hasToShowFirstAutoOpenOfNewPiggyBank || shouldShowNextRegularAutoOpen || shouldShowMaxedOutAutoOpen)
				{
					_commandFactory.Get<TrackPiggyBankActionCommand>().Execute(TrackPiggyBankActionCommand.Action.AutoOpen);
					yield return _commandFactory.Get<ShowPiggyBankDialogCommand>().ExecuteAsync();
				}
			}
		}
	}
}
