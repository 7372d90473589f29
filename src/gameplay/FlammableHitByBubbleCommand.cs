/*
 * Handles a bubble touching a flammable in both directions. A lit flammable sets the last shot
 * bubble on fire if that bubble is not already burning. A burning bubble lights an unlit
 * flammable.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class FlammableHitByBubbleCommand : BaseNoAllocCommand
    {
        [Inject] protected FireObjectiveModel _fireObjectiveModel;
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject] protected GameplayStateModel _gameplayStateModel;

        public FlammableHitByBubbleCommand() {}

        public void Execute(FireObjectiveFlammableData flammable, BubbleData bubble)
        {
            if (bubble == _gameplayStateModel.lastShotBubble && flammable.isLit && !_fireObjectiveModel.bubblesOnFire.Contains(bubble)) // Only non-lit bubbles should be getting lit here
                _gameplayNoAllocCommands.SetBubbleOnFireCommand.Execute(bubble);

            // If the first branch just set the bubble on fire, the flammable was already lit, so
            // this branch cannot also fire.
            if (!flammable.isLit && _fireObjectiveModel.bubblesOnFire.Contains(bubble))
                _gameplayNoAllocCommands.LightUpFlammableCommand.Execute(flammable);
        }
    }
}
