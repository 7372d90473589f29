/*
 * Decides whether the player may start by spending a life. Any life already at risk is resolved
 * first. Unlimited lives or the debug option succeed without touching lives, a positive life count
 * marks one life at risk with the current UTC time, and zero lives plays a sound and opens the
 * lives shop.
 */
using System.Collections;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application {
  public class TrySpendingLifeCommand : BaseAsyncCommand {
    [Inject]
    protected UserDataModel _userDataModel;
    [Inject]
    protected IDateTimeService _dateTimeService;

    public bool WasSuccessful { get; private set; }

    public UnityEngine.Coroutine ExecuteAsync(GameplayStartParameters dataForTracking, bool inGameplay, string flowForTracking) {
      return this.StartCoroutine(Run(dataForTracking, inGameplay, flowForTracking));
    }

    IEnumerator Run(GameplayStartParameters dataForTracking, bool inGameplay, string flowForTracking) {
      _commandFactory.Get<ResolveLifeAtRiskCommand>().Execute(false, false);

      if (_commandFactory.Get<IsUnlimitedLivesActiveCommand>().Execute() || DebugOptions.Instance.dontUseLives) {
        WasSuccessful = true;
      } else {
        if (_userDataModel.GetInventory().GetLivesModel().GetLives() > 0) {
          _commandFactory.Get<MarkLifeAtRiskCommand>().Execute(_dateTimeService.Now(DateTimeType.Utc));
          WasSuccessful = true;
        } else {
          // A default path is passed to the shop when no tracking data is given.
          TierPath locationInCity = new TierPath();
          if (dataForTracking != null) {
            locationInCity = dataForTracking.tierPath;
          }
          _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.OUT_OF_LIVES, true);
          yield return _commandFactory.Get<ShowLivesShopCommand>().ExecuteAsync(inGameplay, flowForTracking, locationInCity);
          // Reported as false whatever happened in the shop, so this branch never succeeds.
          WasSuccessful = false;
        }
      }

      yield break;
    }
  }
}
