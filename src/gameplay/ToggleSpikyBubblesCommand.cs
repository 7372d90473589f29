/*
 * Flips the spike state of every spiky bubble in the model whose node is still connected to other
 * nodes. For each one flipped, it has the engine update the bubble's visuals and overlap checks.
 */
using System.Runtime.CompilerServices;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class ToggleSpikyBubblesCommand : BaseNoAllocCommand
    {
        [Inject]
        protected SpikyBubbleModel _model;

        [Inject]
        protected GameplayEngines _gameplayEngines;

        public void Execute ()
        {
            for (int i = 0; i < _model.spikyBubbles.Count; i++)
            {
                var spikyBubbleData = _model.spikyBubbles [i];
                ToggleSpikyBubble (spikyBubbleData);
            }
        }

        private void ToggleSpikyBubble (SpikyBubbleData spikyBubbleData)
        {
            // Disconnected bubbles keep their current state and are not passed to the engine.
            if (spikyBubbleData.gridNode.IsConnectedToOtherNodes)
            {
                spikyBubbleData.isActive = !spikyBubbleData.isActive;
                _gameplayEngines.spikyBubbleEngine.ToggleSpikyState (spikyBubbleData);
            }
        }
    }
}
