/*
 * Opens the coffee rush info dialog showing the first tier 1 bonus from config. An open_info
 * action is tracked before the dialog is shown, and the coroutine ends when the dialog command
 * completes.
 */
using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
  public class ShowCoffeeRushInfoDialogCommand : AsyncCommand {
    [Inject] protected ConfigService _configService;

    protected override IEnumerator Run() {
      var coffeeRushConfig = _configService.GetConfig<CoffeeRushConfig>();
      var tier1RewardConfig = coffeeRushConfig.GetCoffeeTierBonus(CoffeeRushConfig.Tier.Tier1);
      var reward = tier1RewardConfig[0].GetRewardType();
        
      _commandFactory.Get<TrackCoffeeRushActionCommand>().Execute(TrackCoffeeRushActionCommand.Action.OpenInfo);
      
      yield return _commandFactory.Get<ShowModalDialogCommand<CoffeeRushInfoDialogRoot>>().ExecuteAsync(root => {
        root.Configure(reward);
      });
    }
  }
}
