/*
 * Rebuilds the shared GameplayStateModel from LevelModel once a gameplay-state lock is released.
 * Execute decrements the model's lockCount. Only when the count reaches zero or below and isDirty
 * is set does it clear the derived collections and refill them in one pass over the grid nodes,
 * using the scroll engine's screen top and the bubbles engine's positions. It then collects the
 * active power-ups. gameplayStateChangedSignal is dispatched last, so listeners always read a
 * fully rebuilt model.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class EndGameplayStateChangeCommand : BaseNoAllocCommand
    {
        [Inject] protected GameplaySignals _gameplaySignals;
        [Inject] protected GameplayStateModel _gameplayStateModel;
        [Inject] protected LevelModel _levelModel;
        [Inject] protected ILevelScrollEngine _levelScrollEngine;
        [Inject] protected IBubblesEngine _bubblesEngine;

        public void Execute()
        {
            // With lockCount 2, the first call leaves 1 and returns; the second reaches 0 and
            // rebuilds, but only if isDirty has been set.
            _gameplayStateModel.lockCount--;
            if (_gameplayStateModel.lockCount <= 0)
            {
                if (_gameplayStateModel.isDirty)
                {
                    UpdateGameplayStateModel();
                }
            }
        }

        private void UpdateGameplayStateModel()
        {
            // isDirty is cleared and every derived collection is emptied before the scan, so no
            // entry from a previous rebuild survives. lastShotBubble is not reset here, so the
            // scan below can still find the previous shot.
            _gameplayStateModel.isDirty = false;
            _gameplayStateModel.activeShotBubble = null;
            _gameplayStateModel.fallingTimeoutables.Clear();
            _gameplayStateModel.fallingBubbles.Clear();
            _gameplayStateModel.onScreenBubbles.Clear();
            _gameplayStateModel.completelyOnScreenColors.Clear();
            _gameplayStateModel.completelyOnScreenBubbles.Clear();
            _gameplayStateModel.activePowerUps.Clear();

            var currentScreenTopY = _levelScrollEngine.GetCurrentScreenTopY();
            for (var i = 0; i < _levelModel.gridNodeList.Count; i++)
            {
                var gridNode = _levelModel.gridNodeList[i];
                var bubbleData = gridNode.BubbleData;
                var timeoutableData = gridNode.TimeoutableData;
                
                if (timeoutableData != null && timeoutableData.IsFalling)
                {
                    _gameplayStateModel.fallingTimeoutables.Add(timeoutableData);
                    if (timeoutableData is BubbleData)
                    {
                        _gameplayStateModel.fallingBubbles.Add((BubbleData)timeoutableData);
                    }
                }
                
                if (bubbleData != null)
                {
                    // Reset for every bubble and set back to true only in the completely-on-screen
                    // branch below.
                    bubbleData.isCompletelyOnScreen = false;
                    
                    // An Active bubble becomes both the active and the last shot bubble; if
                    // several are Active, the last one in gridNodeList wins. The previous last
                    // shot loses its flag only once it has reached Grid state.
                    if (bubbleData.state == BubbleState.Active)
                    {
                        var lastShotBubble = _gameplayStateModel.lastShotBubble;
                        if (lastShotBubble != null && lastShotBubble.state == BubbleState.Grid)
                        {
                            // This bubble is no longer the last shot bubble.
                            // So change it's physics.
                            lastShotBubble.isLastShotBubble = false;
                            _bubblesEngine.UpdateBubblePhysicsConfiguration(lastShotBubble);
                        }
                        _gameplayStateModel.lastShotBubble = bubbleData;
                        
                        _gameplayStateModel.activeShotBubble = bubbleData;
                        bubbleData.isLastShotBubble = true;
                    }
                    else if (bubbleData.state == BubbleState.Grid && bubbleData.GridNodeData.isOnScreen)
                    {
                        _gameplayStateModel.onScreenBubbles.Add(bubbleData);
                        var bubblePos = _bubblesEngine.GetBubblePosition(bubbleData);
                        // A bubble counts as completely on screen when its position y lies below
                        // the current screen top.
                        if (currentScreenTopY > bubblePos.y)
                        {
                            _gameplayStateModel.completelyOnScreenBubbles.Add(bubbleData);
                            // Covered nodes and Black bubbles are left out of the color set,
                            // though they still count as completely on screen.
                            if (!gridNode.IsCovered && bubbleData.color != BubbleColor.Black)
                                _gameplayStateModel.completelyOnScreenColors.Add(bubbleData.color);
                            bubbleData.isCompletelyOnScreen = true;
                        }
                    }
                }
            }

            foreach (var powerUpData in _levelModel.powerUpDataList)
            {
                if (powerUpData.state == PowerUpState.Active)
                {
                    _gameplayStateModel.activePowerUps.Add(powerUpData);
                }
            }

            _gameplaySignals.gameplayStateChangedSignal.Dispatch();
        }
    }
}
