/*
 * Adds to the daily deal panel a buy button that shows the store's localized price. Its clicks are
 * re-dispatched as onBuyButtonClicked, which the shop roots subscribe to when the daily deal flag
 * is set.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Signals;

namespace fenlevio.application
{
    public class DailyDealBuyPanel : DailyDealPanel
    {
        public Text buyButtonLabel;
        public Button buyButton;

        public Signal onBuyButtonClicked = new Signal();

        public override void Setup(DailyDealSetupVo setupVo, ITimerServiceEngine timerServiceEngine)
        {
            base.Setup(setupVo, timerServiceEngine);

            buyButtonLabel.text = setupVo.product.metadata.localizedPriceString;
            buyButton.AddClickListener(HandleBuyButtonClicked);
        }

        void HandleBuyButtonClicked()
        {
            onBuyButtonClicked.Dispatch();
        }
    }
}
