/*
 * Opens the coins shop as a modal for a player who is short on coins, and reports what was bought.
 * Run tracks the open_shop funnel step, configures the shop with the missing amount, waits until
 * the dialog closes, and then reads the user's action.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application {
  public class ShowOutOfCoinsCommand : BaseAsyncCommand {
    [Inject]
    protected ITrackingService _trackingService;
    [Inject]
    protected FeatureFlags _featureFlags;

    public int CoinsBought { get; private set; }
    public bool WasPurchaseSufficient { get; private set; }

    public Coroutine ExecuteAsync(int coinsMissingAmount, HardCurrencyFlowTrackingData trackingData) {
      return this.StartCoroutine(Run(coinsMissingAmount, trackingData));
    }

    protected IEnumerator Run(int coinsMissingAmount, HardCurrencyFlowTrackingData trackingData) {
      var paymentFlowTrackingData = new PaymentFlowTrackingData(trackingData, true);
      _trackingService.TrackPaymentFunnel(paymentFlowTrackingData, "open_shop", string.Empty, string.Empty, string.Empty);

      var showCoinsShop = _commandFactory.Get<ShowModalDialogCommand<CoinsShopRoot, BaseRealMoneyShopRoot.Result>>();
      yield return showCoinsShop.ExecuteAsync((root) => {
          root.ConfigureFlowTrackingData(paymentFlowTrackingData);
          root.Configure(true, coinsMissingAmount);
        }, null
      );

      // Results are recorded only for a daily-deal purchase, or for a coin purchase when auto-buy
      // is enabled; otherwise both properties keep their previous values. For example, with 30
      // coins missing, buying 50 gives WasPurchaseSufficient true, while buying 20 gives false.
      if ((_featureFlags.autoBuyIfEnoughCoinsBought
        && showCoinsShop.UserAction.actionType == BaseRealMoneyShopRoot.Result.UserAction.BuyCoins)
        || showCoinsShop.UserAction.actionType == BaseRealMoneyShopRoot.Result.UserAction.BuyDailyDeal) {
        CoinsBought = showCoinsShop.UserAction.coinsBought;
        WasPurchaseSufficient = CoinsBought >= coinsMissingAmount;
      }
    }
  }
}
