/*
 * Deducts a coin price from the player's inventory, going through the out-of-coins shop when the
 * balance is short. Run compares the balance with the price. If it is short, Run tracks the
 * shortfall, waits for ShowOutOfCoinsCommand, and spends only if auto-buy is enabled and the
 * purchase covered the gap. Spend is the only place that changes coins and sets WasSuccessful, so
 * an uncovered shortfall never sets it.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application {
  public class SpendCoinsCommand : BaseAsyncCommand {
    public const float TIME_FOR_RESUME_AFTER_AUTO_PURCHASE = 0.3f;
    
    [Inject]
    protected UserDataModel _userDataModel;
    [Inject]
    protected ITrackingService _trackingService;
    [Inject]
    protected FeatureFlags _featureFlags;
    [Inject]
    protected QuestSignals _questSignals;

    public bool WasSuccessful { get; private set; }
    public bool HasSpentPurchasedCoinsAutomatically { get; private set; }
    public int CoinsBought { get; private set; }

    public virtual Coroutine ExecuteAsync(int amountToSpend, HardCurrencyFlowTrackingData trackingData) {
      return this.StartCoroutine(Run(amountToSpend, trackingData));
    }

    protected IEnumerator Run(int amountToSpend, HardCurrencyFlowTrackingData trackingData) {
      this.PreRun();
      int playerCoins = _userDataModel.GetInventory().GetCoins();

      if (playerCoins >= amountToSpend) {
        Spend(amountToSpend, trackingData);
      } else {
        // With 40 coins and a price of 100, this is 60, the amount the shop is told is missing.
        int coinsMissing = amountToSpend - playerCoins;

        _commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(trackingData, HardCurrencyFunnelStep.NotEnoughCoins);

        var showOutOfCoins = _commandFactory.Get<ShowOutOfCoinsCommand>();
        yield return showOutOfCoins.ExecuteAsync(coinsMissing, trackingData);

        if (_featureFlags.autoBuyIfEnoughCoinsBought && showOutOfCoins.WasPurchaseSufficient) {
          Spend(amountToSpend, trackingData);
          HasSpentPurchasedCoinsAutomatically = true;
          CoinsBought = showOutOfCoins.CoinsBought;
        }
      }

      this.PostRun();
    }

    private void Spend(int amount, HardCurrencyFlowTrackingData trackingData) {
      // The price is applied as a negative coin transaction, so a price of 100 becomes -100.
      _userDataModel.ModifyInventory(new CoinsTransaction(-1 * amount));
      _commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(trackingData, HardCurrencyFunnelStep.Bought);
      _trackingService.TrackHardCurrencySpent(trackingData);
      if (_featureFlags.quests) {
        _questSignals.doCoinsSignal.Dispatch(CoinsActionSubQuestType.Spend, amount);
      }
            
      WasSuccessful = true;
    }

    /// <summary>
    /// Empty hooks for subclasses; PostRun runs after both the direct branch and the shop branch.
    /// </summary>
    protected virtual void PreRun() {
    }

    protected virtual void PostRun() {
    }
  }
}
