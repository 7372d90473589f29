/*
 * Sends one coffee rush analytics event. Execute reads the current rush's beaten-level count and
 * rush id from user progress. It pairs them with a string code for the given action and passes the
 * three fields to the tracking service as a dictionary.
 */
using System;
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.application {
  public class TrackCoffeeRushActionCommand : BaseCommand {
    public enum Action {
      OpenInfo,
      RewardClaim,
      UnlockedTier2,
      UnlockedTier3,
      EventEndRound,
      EventEndTime
    };

    [Inject] protected UserDataModel _userDataModel;
    [Inject] protected ITrackingService _trackingService;

    public void Execute(Action action) {
      var userProgress = _userDataModel.GetProgress();
      var coffeeRushProgress = userProgress.GetCoffeeRushProgress();
      var coffeeRushRounds = coffeeRushProgress.GetCoffeRushBeatenLevels();
      var coffeeRushNumber = coffeeRushProgress.GetCoffeeRushId();

      // Keys are compared ordinally. The three keys added below are fixed and distinct, so Add
      // never meets a duplicate key.
      var fields = new Dictionary<string, object>(StringComparer.Ordinal);

      fields.Add("cr_action", EnumToTrackingConstant(action));
      fields.Add("won_rounds", coffeeRushRounds);
      fields.Add("cr_nb", coffeeRushNumber);

      _trackingService.TrackCoffeeRush(fields);
    }

    /// <summary>
    /// Tier2 and Tier3 are reported as unlocked_upgrade1 and unlocked_upgrade2. A value outside the
    /// enum, such as a cast integer, logs a warning and returns an empty string. Execute still
    /// sends the event with that empty code.
    /// </summary>
    public string EnumToTrackingConstant(Action action) {
      switch (action) {
        case Action.OpenInfo:
          return "open_info";
        case Action.RewardClaim:
          return "reward_claim";
        case Action.UnlockedTier2:
          return "unlocked_upgrade1";
        case Action.UnlockedTier3:
          return "unlocked_upgrade2";
        case Action.EventEndRound:
          return "event_end_round";
        case Action.EventEndTime:
          return "event_end_time";
        default:
          SBDebug.LogWarning("Undefined tracking action for coffee rush: ", action.ToString());
          return String.Empty;
      }
    }
  }
}
