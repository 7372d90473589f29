/*
 * Connects sensor signals to the bouncer engine. A breakable bouncer that reaches the level bottom
 * is faded out and destroyed, and one that enters the screen gets its crumble effects enabled.
 * Listeners are added after injection and removed on deconstruction, so the handlers stop once the
 * controller is torn down.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
  public class BreakableBouncerController : BaseController
  {
    [Inject] protected GameplayEngines _gameplayEngines;

    [Inject] protected ILevelBottomSensorEngine _levelBottomSensorEngine;
    [Inject] protected IOnScreenSensorEngine _onScreenSensorEngine;

    protected override void OnPostConstruct()
    {
      _levelBottomSensorEngine.BreakableBouncerTriggerSignal.AddListener(HandleBouncerReachedLevelBottom);
      _onScreenSensorEngine.BreakableBouncerEnteredScreenSignal.AddListener(HandleBreakableBounerEnteredScreen);
    }

    protected override void OnDeconstruct()
    {
      _levelBottomSensorEngine.BreakableBouncerTriggerSignal.RemoveListener(HandleBouncerReachedLevelBottom);
      _onScreenSensorEngine.BreakableBouncerEnteredScreenSignal.RemoveListener(HandleBreakableBounerEnteredScreen);
    }

    void HandleBouncerReachedLevelBottom(BreakableBouncerData bouncerData)
    {
      _gameplayEngines.breakableBouncersEngine.FadeOutBouncer(bouncerData);
    }

    void HandleBreakableBounerEnteredScreen(BreakableBouncerData bouncerData)
    {
      // Without this call the bouncer never plays crumble shakes.
      _gameplayEngines.breakableBouncersEngine.UncullCrumblingEffects(bouncerData);
    }
  }
}
