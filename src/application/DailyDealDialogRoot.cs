/*
 * Modal dialog for the daily deal that ends with one Result. The show-deal button dismisses with
 * Show and opens the coins shop, close and back dismiss with Close, and the panel's countdown
 * timeout dismisses with Timeout. Configure subscribes to that timeout and HandleDestroy removes
 * the listener.
 */
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
	public class DailyDealDialogRoot : foundation.AnimatedModalSceneRoot<DailyDealDialogRoot.Result>
    {
		//  PUBLIC
		public enum Result { Show, Timeout, Close, Invalid}

        public Button closeButton;
        public Button showDealButton;
		public DailyDealPanel dailyDealPanel;

		//  INJECTIONS
		[Inject] protected ITimerServiceEngine _timerServiceEngine;
		[Inject] protected foundation.CommandFactory _commandFactory;

		//  PUBLIC
		public void Configure(DailyDealSetupVo setupVo)
		{
			dailyDealPanel.Setup(setupVo, _timerServiceEngine);
			dailyDealPanel.timerBehaviour.onTimeoutSignal.AddListener(DealExpired);
		}

		//  OVERRIDE
		public override void OnPostConstruct()
		{
			base.OnPostConstruct();
			closeButton.AddClickListener(HandleCloseButton);
			showDealButton.AddClickListener(HandleShowDealButton);
		}

		//  EVENT HANDLING
		private void HandleShowDealButton()
		{
			// Tracking marks this purchase flow as coming from the shop's daily deal popup, with a
			// default tier path.
			var trackingData = new HardCurrencyFlowTrackingData("shop", "daily_deal_popup", false, default(fenlevio.city.TierPath));
			var paymentTrackingData = new PaymentFlowTrackingData(trackingData);
			
			DismissOnResume(Result.Show);
			_commandFactory.Get<ShowCoinsShopCommand>().ExecuteAsync(paymentTrackingData, false);
		}

		//  FACTORY IMPLEMENTATION
		protected override void HandleDestroy()
		{
			base.HandleDestroy();
			dailyDealPanel.timerBehaviour.onTimeoutSignal.RemoveListener(DealExpired);
		}

		//  EVENT HANDLING
		private void HandleCloseButton()
		{
			Dismiss(Result.Close);
		}

		private void DealExpired()
		{
			Dismiss(Result.Timeout);
		}

		/// UPDATE HANDLING
		//  OVERRIDE
		protected override bool HandleBackButton()
		{
			Dismiss(Result.Close);
			// Returning true reports the back press as handled by this dialog.
			return true;
		}
    }
}
