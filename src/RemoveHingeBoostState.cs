/*
 * Runs the remove-hinge boost: while it is active, every bubble that is completely on screen and
 * carries a plain, switching or rotating hinge is marked with a tap target, and a tap removes the
 * hinge nearest to it. HandleBoostRoutineStart builds the targets and subscribes to state changes
 * and taps; each gameplay state change re-runs CalculateTargets, so the target list tracks the
 * board. A tap within range picks one hinge, destroys it through the matching command, records its
 * bubble and completes the boost. HandleEnd hides whatever targets remain and unsubscribes both
 * listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio;
using fenlevio.gameplay;
using fenlevio.gameplay.config;
using fenlevio.application;

public class RemoveHingeBoostState : BaseBoostState
{
    [Inject] protected IGameplayInputEngine _gameplayInputEngine;
    [Inject] protected IHingesEngine _hingesEngine;
    [Inject] protected GameplayEngines _gameplayEngines;
    [Inject] protected ITapTargetOverlayEngine _tapTargetOverlayEngine;
    [Inject] protected IGameplayCameraEngine _gameplayCameraEngine;
    [Inject] protected GameplayStateModel _gameplayStateModel;
    [Inject] protected ILevelScrollEngine _levelScrollEngine;
    private const float MAX_DISTANCE_TO_HINGE = 1.0f;
    /// <summary>
    /// Targets currently shown by the overlay; CalculateTargets adds and removes entries so the
    /// list always matches what is displayed.
    /// </summary>
    private readonly List<TapTargetData> _tapTargets = new List<TapTargetData>();
    /// <summary>
    /// Bubble whose hinge the tap removed; HideTapTarget gets true as its second argument only for
    /// this bubble's target.
    /// </summary>
    private BubbleData _removedHingeBubbleData;
    
    protected override BoostType BoostType { get { return BoostType.RemoveHinge; } }
    
    protected override void HandleBoostRoutineStart()
    {
        base.HandleBoostRoutineStart();
        _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.REMOVE_HINGE_BOOST_ACTIVATION, true);

        CalculateTargets();
        _gameplaySignals.gameplayStateChangedSignal.AddListener(HandleGameplayStateChanged);
        _gameplayInputEngine.TapSignal.AddListener(HandleGameplayInputTap);
    }

    protected override void HandleEnd(State nextState)
    {
        base.HandleEnd(nextState);
        
        // Listeners and targets only exist once HandleBoostRoutineStart has run, so they are only
        // torn down in that case.
        if (IsBoostRoutineStarted)
        {
            // hide all the targets
            foreach (TapTargetData tapTarget in _tapTargets)
            {
                _tapTargetOverlayEngine.HideTapTarget(tapTarget, tapTarget.bubbleData == _removedHingeBubbleData);
            }
            
            _gameplayUISignals.toUI.setNoTapTargetsMessageEnabled.Dispatch(false);
            _gameplayInputEngine.TapSignal.RemoveListener(HandleGameplayInputTap);
            _gameplaySignals.gameplayStateChangedSignal.RemoveListener(HandleGameplayStateChanged);
        }
    }

    private void HandleGameplayStateChanged()
    {
        CalculateTargets();
    }

    private void CalculateTargets()
    {
        // A bubble that has more than one hinge kind still yields a single entry here, so it gets
        // one target.
        List<BubbleData> bubbleWithHinge = _gameplayStateModel.completelyOnScreenBubbles.FindAll(bubbleData => bubbleData.hinge != null
                                                                                                               || bubbleData.switchingHinge != null || bubbleData.rotatingHinge != null);
        // Iterates backwards so RemoveAt does not shift entries that have not yet been visited.
        // Targets whose bubble has lost its hinge or is no longer completely on screen are hidden
        // and dropped; bubbles are matched by reference.
        for (int i = _tapTargets.Count - 1; i >= 0; i--)
        {
            TapTargetData tapTarget = _tapTargets[i];
            bool exists = bubbleWithHinge.Exists(b => b == tapTarget.bubbleData);
            if (!exists)
            {
                _tapTargetOverlayEngine.HideTapTarget(tapTarget, tapTarget.bubbleData == _removedHingeBubbleData);
                _tapTargets.RemoveAt(i);
            }
        }

        // Only bubbles without a target get a new one, so targets already shown are not shown a
        // second time.
        foreach (BubbleData bubbleData in bubbleWithHinge)
        {
            bool exists = _tapTargets.Exists(t => t.bubbleData == bubbleData);
            if (!exists)
            {
                TapTargetData tapTargetData = new TapTargetData();
                tapTargetData.bubbleData = bubbleData;

                _tapTargetOverlayEngine.ShowTapTarget(tapTargetData);
                _tapTargets.Add(tapTargetData);
            }
        }
        // Shows the no-targets message when nothing is tappable; a tap in that state ends the
        // boost.
        _gameplayUISignals.toUI.setNoTapTargetsMessageEnabled.Dispatch(_tapTargets.Count == 0);
    }

    private void HandleGameplayInputTap(Vector2 position)
    {
        if (_tapTargets.Count == 0) // if there are no targets available, tapping escapes the booster
        {
            Complete();
            return;
        }
        
        // find closest remove hinge booster target to player Input.
        const float maxDistance = float.MaxValue;
        float minDistance = maxDistance;
        // Hinge positions are in world space, so the tap is converted before measuring.
        Vector2 positionWorldSpace = ScreenToWorld(position);

        BubbleData nearestBubbleData = null;

        foreach (TapTargetData tapTarget in _tapTargets)
        {
            Vector2 hingePosition = GetHingePosition(tapTarget.bubbleData);

            float distance = (hingePosition - positionWorldSpace).magnitude;
            if (distance < minDistance)
            {
                minDistance = distance;
                nearestBubbleData = tapTarget.bubbleData;
            }
        }
        
        // if the hinge is in max distance, release it.
        if (nearestBubbleData != null && minDistance < MAX_DISTANCE_TO_HINGE)
        {
            Activate();
            // Checks plain, switching, then rotating hinges in the same order as GetHingePosition,
            // so the hinge removed is the one whose position was measured.
            if (nearestBubbleData.hinge != null)
            {
                HingeData hingeData = nearestBubbleData.hinge;

                if (hingeData.hingeType == HingeType.Helicopter)
                {
                    AudioEngine.Instance.PlaySFX(Sounds.Gameplay.GP_HELICOPTER_HINGES);
                    // The helicopter is released towards a y value 5 units above the current top
                    // of the screen.
                    _gameplayEngines.helicopterHingesEngine.ReleaseHelicopter(hingeData, _levelScrollEngine.GetCurrentScreenTopY() + 5.0f);    
                }
                else if(hingeData.hingeType == HingeType.Sliding)
                {
                    // Sliding hinges get only the sound here; like the other plain hinges they are
                    // removed by DestroyHingesCommand below.
                    _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.REMOVE_HINGE_BOOST_UNHINGE, true);
                }    
                else
                {
                    _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.REMOVE_HINGE_BOOST_UNHINGE, true);
                    _hingesEngine.StartDropHinge(hingeData);
                }

                _gameplayNoAllocCommands.DestroyHingesCommand.Execute(hingeData);
            }
            else if (nearestBubbleData.switchingHinge != null)
            {
                SwitchingHingeData hingeData = nearestBubbleData.switchingHinge;
                _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.REMOVE_HINGE_BOOST_UNHINGE, true);
                _gameplayNoAllocCommands.DestroySwitchingHingesCommand.Execute(new[] { hingeData });
            }
            else if (nearestBubbleData.rotatingHinge != null)
            {
                RotatingHingeData hingeData = nearestBubbleData.rotatingHinge;
                _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.REMOVE_HINGE_BOOST_UNHINGE, true);

                _gameplayNoAllocCommands.DestroyRotatingHingesCommand.Execute(new List<RotatingHingeData>() { hingeData });
            }

            // Recorded before Complete so that hiding this bubble's target passes true.
            _removedHingeBubbleData = nearestBubbleData;

            CountBoostAsUsed();
            Complete();
        }
    }

    private Vector2 ScreenToWorld(Vector2 screenPosition)
    {
        // ScreenToWorldPoint returns a Vector3; the assignment to Vector2 drops z.
        Vector2 world = _gameplayCameraEngine.GetCamera().ScreenToWorldPoint(screenPosition);
        return world;
    }

    /// <summary>
    /// Picks the position source by hinge kind, using the same precedence as the tap handler. A
    /// bubble with no hinge logs a warning and yields (0,0), which still enters the distance
    /// comparison.
    /// </summary>
    private Vector2 GetHingePosition(BubbleData bubbleData)
    {
        Vector2 hingePosition = default(Vector2);

        HingeData hingeData = bubbleData.hinge;
        SwitchingHingeData switchingHingeData = bubbleData.switchingHinge;
        RotatingHingeData rotatingHingeData = bubbleData.rotatingHinge;
        
        if (hingeData != null)
        {
            if (hingeData.hingeType == HingeType.Helicopter)    
            {
                hingePosition = _gameplayEngines.helicopterHingesEngine.GetHingePosition(hingeData);
            }
            else if(hingeData.hingeType == HingeType.Sliding)
            {
                hingePosition = _gameplayEngines.slidingHingeEngine.GetHingePosition(hingeData);
            }
            else
            {
                hingePosition = _hingesEngine.GetHingePosition(hingeData);
            }
        }
        else if (switchingHingeData != null)
        {
            hingePosition = _gameplayEngines.switchingHingeEngine.GetSwitchingHingePosition(switchingHingeData);
        }
        else if (rotatingHingeData != null)
        {
            hingePosition = _gameplayEngines.rotatingHingeEngine.GetHingePosition(rotatingHingeData);
        }
        else
        {
            fenlevio.SBDebug.LogWarning("Invalid bubble data for remove hinge boost tap target.");
        }

        return hingePosition;
    }
}
