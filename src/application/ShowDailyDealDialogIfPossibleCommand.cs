/*
 * Runs a coroutine that shows the daily deal dialog when the feature flag is on and the queries
 * allow a popup. It first marks the popup as seen, then configures the dialog with freshly built
 * setup data. The optional callback gets the user's result before dismissal.
 */
using System;
using System.Collections;
using UnityEngine;

namespace fenlevio.application
{
	public class ShowDailyDealDialogIfPossibleCommand : foundation.BaseAsyncCommand
	{
		//  INJECTIONS
		[Inject] protected FeatureFlags _featureFlags;
		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected IDateTimeService _dateTimeService;
		[Inject] protected DailyDealQueries _dailyDealQueries;

		//  PUBLIC AND OVERRIDE FUNCTIONS
		public Coroutine ExecuteAsync(Action<DailyDealDialogRoot.Result> beforeDismissCallback = null)
		{
			return StartCoroutine(ShowModalDialogRoutine(beforeDismissCallback));
		}

		//  CONSTRUCTION AND DESTRUCTION
		private IEnumerator ShowModalDialogRoutine(Action<DailyDealDialogRoot.Result> beforeDismissCallback = null)
		{
			if (_featureFlags.dailyDealDialog && _dailyDealQueries.ShouldShowPopup())
			{
				_userDataModel.ModifyProgress(new MarkDailyDealPopupAsSeenTransaction(_dateTimeService));
				var dailyDealSetupVo = _commandFactory.Get<GetDailyDealsSetupVoCommand>().Execute();
				var dailyDealCommand = _commandFactory.Get<ShowModalDialogCommand<DailyDealDialogRoot, DailyDealDialogRoot.Result>>();
				yield return dailyDealCommand.ExecuteAsync(root =>
				{
					root.Configure(dailyDealSetupVo);
				}, root =>
				{
					if (beforeDismissCallback != null)
					{
						beforeDismissCallback(root.userAction);
					}
				});
			}
			else if (beforeDismissCallback != null)
			{
				// When no dialog is shown, callers waiting on the callback still get a result,
				// Invalid, so they can tell this case apart.
				beforeDismissCallback(DailyDealDialogRoot.Result.Invalid);
			}
		}
	}
}
