/*
 * Opens a shop dialog as a coroutine after tracking an open_shop payment funnel step. With
 * hideTabs it shows a CoinsShopRoot configured with false, otherwise a TabbedShopRoot. Both get
 * the flow tracking data before showing, and the coroutine ends when the dialog command completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class ShowCoinsShopCommand : BaseAsyncCommand
	{
		[Inject]
		protected ITrackingService _trackingService;

		/// <summary>
		/// hideTabs defaults to false, which gives the tabbed shop; the boost shop passes true.
		/// </summary>
		public Coroutine ExecuteAsync(PaymentFlowTrackingData flowTrackingData, bool hideTabs = false)
		{
			return StartCoroutine(Run(flowTrackingData, hideTabs));
		}

		private IEnumerator Run(PaymentFlowTrackingData flowTrackingData, bool hideTabs)
		{
			_trackingService.TrackPaymentFunnel(flowTrackingData, "open_shop", string.Empty, string.Empty, string.Empty);

			if (hideTabs)
			{
				// Open up a shop that allows buying Coin packages
				yield return _commandFactory.Get<ShowModalDialogCommand<CoinsShopRoot, BaseRealMoneyShopRoot.Result>>().ExecuteAsync(
					beforeShowCallback: (CoinsShopRoot shopRoot) =>
					{
						shopRoot.ConfigureFlowTrackingData(flowTrackingData);
						shopRoot.Configure(false);
					}
				);
			}
			else
			{
				yield return _commandFactory.Get<ShowModalDialogCommand<TabbedShopRoot, BaseRealMoneyShopRoot.Result>>().ExecuteAsync(
					beforeShowCallback: (TabbedShopRoot shopRoot) =>
					{
						shopRoot.ConfigureFlowTrackingData(flowTrackingData);
					}
				);
			}
		}
	}
}
