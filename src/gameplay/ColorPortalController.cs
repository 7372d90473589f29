/*
 * Wires portal-driven bubble recoloring into gameplay state. After the engines-loaded signal
 * fires, it listens to the color portal engine, if one exists. Each event sets the bubble's color,
 * refreshes its appearance and marks the state dirty. On deconstruction it removes both listeners.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
  public class ColorPortalController : BaseCommandController
  {
    [Inject]
    protected GameplayEngines            _gameplayEngines;
    [Inject]
    protected GameplayNoAllocCommands    _gameplayNoAllocCommands;
    [Inject]
    protected GameplayStateModel         _gameplayStateModel;
    [Inject]
    protected IBubblesEngine             _bubblesEngine;
    [Inject]
    protected GameplaySignals            _gameplaySignals;
    [Inject]
    protected ILevelBottomSensorEngine   _levelBottomSensorEngine;
    
    protected override void OnPostConstruct()
    {
      _gameplaySignals.gameplayEnginesLoadedSignal.AddListener(HandleEnginesLoaded);
    }

    private void HandleEnginesLoaded()
    {
      // A level may have no portal engine, in which case no portal listener is attached.
      if (_gameplayEngines.colorPortalEngine != null)
      {
        _gameplayEngines.colorPortalEngine.BubbleColoredByPortalSignal.AddListener(HandleBubbleColoredByPortal);
      }
    }

    private void HandleBubbleColoredByPortal(BubbleData bubble, BubbleColor color)
    {
      // Opens the state-change bracket; the recolor steps must stay before the matching end
      // command below.
      _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();
      
      bubble.color = color;
      _bubblesEngine.UpdateBubbleAppearanceColor(bubble);
      _gameplayStateModel.isDirty = true;
      
      _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
    }

    protected override void OnDeconstruct()
    {
      _gameplaySignals.gameplayEnginesLoadedSignal.RemoveListener(HandleEnginesLoaded);
      
      // Matches the null check used when subscribing, so removal is attempted only on an existing
      // engine.
      if (_gameplayEngines.colorPortalEngine != null)
      {
        _gameplayEngines.colorPortalEngine.BubbleColoredByPortalSignal.RemoveListener(HandleBubbleColoredByPortal);
      }
    }
  }
}
