/*
 * Connects the reactive bouncer engine to level events. Bouncers that reach the level bottom are
 * destroyed, and activation requests are honoured only for bouncers that are on screen. The
 * activation listener can only be added once the gameplay engines have loaded, so it is attached
 * in that signal's handler. On teardown it is removed only if the engine exists.
 */
using UnityEngine;


using fenlevio.foundation;

namespace fenlevio.gameplay
{
public class ReactiveBouncerController : BaseController
{
    [Inject]
    protected GameplaySignals _gameplaySignals;

    [Inject]
    protected GameplayEngines _gameplayEngines;

    [Inject]
    protected ILevelScrollEngine _levelScrollEngine;

    [Inject]
    protected ILevelBottomSensorEngine _levelBottomSensorEngine;

    protected override void OnPostConstruct()
    {
        _levelBottomSensorEngine.ReactiveBouncerTriggerSignal.AddListener(HandleBouncerReachedLevelBottom);
        _gameplaySignals.gameplayEnginesLoadedSignal.AddListener(HandleGameplayEnginesLoaded);
    }

    protected override void OnDeconstruct()
    {
        _levelBottomSensorEngine.ReactiveBouncerTriggerSignal.RemoveListener(HandleBouncerReachedLevelBottom);

        if (_gameplayEngines.reactiveBouncersEngine != null)
        {
            _gameplayEngines.reactiveBouncersEngine.OnBouncerActivate.RemoveListener(HandleReactiveBouncerActivate);
        }

        _gameplaySignals.gameplayEnginesLoadedSignal.RemoveListener(HandleGameplayEnginesLoaded);
    }

    #region Private

    void HandleGameplayEnginesLoaded()
    {
        // If the engine is absent when the load signal fires, no activation listener is attached.
        if (_gameplayEngines.reactiveBouncersEngine != null)
        {
            _gameplayEngines.reactiveBouncersEngine.OnBouncerActivate.AddListener(HandleReactiveBouncerActivate);
        }
    }

    void HandleBouncerReachedLevelBottom(ReactiveBouncerData bouncerData)
    {
        _gameplayEngines.reactiveBouncersEngine.DestroyBouncer(bouncerData);
    }

    void HandleReactiveBouncerActivate(ReactiveBouncerData bouncerData)
    {
        // The current top of the screen, taken from the scroll engine, decides visibility, and
        // requests for off-screen bouncers are ignored.
        if(_gameplayEngines.reactiveBouncersEngine.IsBouncerOnScreen(bouncerData, _levelScrollEngine.GetCurrentScreenTopY()))
        {
            _gameplayEngines.reactiveBouncersEngine.ActivateBouncer(bouncerData);
        }
    }

    #endregion
}
}
