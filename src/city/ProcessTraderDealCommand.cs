/*
 * Runs a trader deal at a node. If the trader asks for coins, they are spent first through the
 * spend-coins command using the tracking data from Configure. On success, or for free deals, it
 * signals the trade quest, applies the transaction, and grants the coin reward plus each boost
 * reward. A failed payment marks the command unsuccessful and grants nothing.
 */
using System;
using System.Collections;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
  public class ProcessTraderDealCommand : BaseCityTransactionAsyncCommand
  {
    [Inject]
    protected QuestSignals _questSignals;

    private HardCurrencyFlowTrackingData _hardCurrencyFlowTrackingData;

    public ProcessTraderDealCommand() : base()
    {
    }

    public void Configure(HardCurrencyFlowTrackingData hardCurrencyFlowTrackingData)
    {
      _hardCurrencyFlowTrackingData = hardCurrencyFlowTrackingData;
    }


    protected override IEnumerator ExecuteTransactionAsync(NodePath nodePath)
    {
      var traderConfig = _cityModel.GetCityConfig().GetTraderNodeConfig(nodePath);
      // Kept in a delegate so the same steps run after a paid deal succeeds or straight away for
      // free deals.
      Action modifyCityAndAwardRewards = () =>
      {
        //Signal
        _questSignals.makeTradeDealSignal.Dispatch();

        //Transaction
        _userDataModel.ModifyProgress(new ProcessTraderDealResourcesTransaction(nodePath, traderConfig));

        //Reward boosts
        var rewards = new System.Collections.Generic.List<RewardItemConfig>();

        //Coins
        rewards.Add(new RewardItemConfig(RewardItemType.Coins, traderConfig.coinsReward));

        //Boosts
        boosts = traderConfig.boostRewards; //Copy to track in outer scope

        // Each boost becomes one reward item; e.g. a trader with coins and two boosts yields three
        // items.
        rewards.AddRange(traderConfig.boostRewards.ConvertAll((boost) =>
        {
          return new RewardItemConfig(RewardItemTypeHelper.FromBoostType(boost.boostType), boost.amount);
        }));

        //Reward the items tracking the source
        var trackingData = new ClaimRewardItemTrackingData();
        _commandFactory.Get<ClaimRewardItemCommand>().Execute(rewards, "trader_deal", nodePath.ToString(), false, ref trackingData);
      };

      //Make HC payment if needs be
      if (traderConfig.coinsRequest > 0)
      {
        var spendCoinsCommand = _commandFactory.Get<SpendCoinsAndUpdateBarCommand>();
        yield return spendCoinsCommand.ExecuteAsync(traderConfig.coinsRequest, _hardCurrencyFlowTrackingData);

        if (spendCoinsCommand.WasSuccessful)
        {
          modifyCityAndAwardRewards();
          // Coins bought during payment count toward the total only when the spend succeeded.
          coinsBought += spendCoinsCommand.CoinsBought;
        }
        else
        {
          // Progress and rewards stay untouched on a failed spend.
          WasSuccessful = false;
        }
      }
      else
      {
        modifyCityAndAwardRewards();
      }
    }

    protected override string GetTransactionNameForTracking()
    {
      return "trader_deal";
    }
  }
}
