/*
 * Starts a coffee rush qualification phase when every entry condition holds. Server time must be
 * initialized, and no rush may be running or qualifying. The player must have reached the
 * configured unlock level and not be past the cutoff city. The previous rush's cooldown must have
 * passed, the player must be close enough before the next blocker, and no timed reward may be
 * active. The && chain short-circuits in that order, so each later check runs only after the
 * earlier ones pass. When all pass, a CreateNewCoffeeRushQualificationTransaction is applied to
 * user progress.
 */
using System;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
  public class CheckForNewCoffeeRushQualificationCommand : BaseCommand {
    [Inject] protected UserDataModel _userDataModel;
    [Inject] protected ConfigService _configService;
    [Inject] protected IDateTimeService _dateTimeService;
    [Inject] protected ContentService _contentService;
    [Inject] protected CityModel _cityModel;
    [Inject] protected ITimedRewardService _timedRewardService;

    public void Execute() {
      var progressSnapshot = _userDataModel.GetProgress();
      var coffeeRushProgress = progressSnapshot.GetCoffeeRushProgress();
      var coffeeRushConfig = _configService.GetConfig<CoffeeRushConfig>();
      var maxTierPath = progressSnapshot.GetMaxTierPath();
      if (
        // timer
        _dateTimeService.IsServerTimeInitialized() &&
        // no coffee rush is already running
        !CoffeeRushQueries.HasCoffeeRush(coffeeRushProgress) &&
        !CoffeeRushQueries.IsInQualificationPhase(coffeeRushProgress, _dateTimeService) &&
        // user is playing long enough
        HasHighEnoughProgress(coffeeRushConfig) &&
        // user is in qualifying city
        IsInValidCity(coffeeRushConfig, maxTierPath) &&
        // last coffee rush end time is long enough ago to be out of cooldown
        IsNotInCooldown(coffeeRushProgress, coffeeRushConfig) &&
        // user is on correct level in city
        IsAtValidLevel(coffeeRushConfig, maxTierPath) &&
        // no other timed events are active
        HasNoActiveTimedRewards()) {
        _userDataModel.ModifyProgress(new CreateNewCoffeeRushQualificationTransaction(_dateTimeService, coffeeRushConfig));
      }
    }
    
    bool HasNoActiveTimedRewards() {
      return !_timedRewardService.HasAnyActiveReward();
    }

    bool IsAtValidLevel(CoffeeRushConfig config, TierPath maxTierPath) {
      var currentCity = maxTierPath.nodePath;
      var nextBlocker = _cityModel.GetNextBlocker(currentCity, true);
      var userNotAtNextBlocker = !currentCity.Equals(nextBlocker);
      // The threshold node is in the blocker's city and branch, minLevelsUntilNextBlocker levels
      // before it. For example, a blocker at level 20 with a config value of 5 gives a threshold
      // at level 15. The player must also not be standing on the blocker node itself.
      var beforeBlockerThreshold = new NodePath(nextBlocker.city, nextBlocker.branch,
        nextBlocker.level - config.minLevelsUntilNextBlocker);
      var userNotTooFarAwayFromNextBlocker = currentCity.IsFurtherOnMainBranch(beforeBlockerThreshold);
      var validLevelInMainBranch = userNotAtNextBlocker && userNotTooFarAwayFromNextBlocker;
      return validLevelInMainBranch;
    }

    /// <summary>
    /// isCooldownActive is true once the cooldown is over, that is, when monotonic server time is
    /// later than the last rush end plus coffeeRushCooldown minutes. For example, an end at 10:00
    /// with a 120-minute cooldown passes only after 12:00.
    /// </summary>
    bool IsNotInCooldown(ICoffeeRushProgress coffeeRushProgress, CoffeeRushConfig config) {
      DateTime serverTime = _dateTimeService.Now(DateTimeType.Monotonic);
      DateTime lastRushEnd = coffeeRushProgress.GetTimeOfCoffeeRushEnd();
      DateTime cooldownEnd = lastRushEnd.AddMinutes(config.coffeeRushCooldown);
      var isCooldownActive = serverTime > cooldownEnd;
      return isCooldownActive;
    }

    bool IsInValidCity(CoffeeRushConfig config, TierPath maxTierPath) {
      // Cities numbered up to and including turnOffAfterCity qualify, so any later city never
      // starts a rush.
      var isInExpectedCity = maxTierPath.City <= config.turnOffAfterCity;
      return isInExpectedCity;
    }

    bool HasHighEnoughProgress(CoffeeRushConfig config) {
      var coffeeRushCityUnlockLevel = config.unlockLevel;
      var isAtRequiredLevel =
        _commandFactory.Get<IsUserProgressHighEnoughCommand>().Execute(coffeeRushCityUnlockLevel, 1);
      return isAtRequiredLevel;
    }
  }
}
