/*
 * Records a bubble as burning in the fire objective model and attaches fire to it when a fire
 * objective engine exists. It then plays the torch sound.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class SetBubbleOnFireCommand : BaseNoAllocCommand
    {
        [Inject] protected FireObjectiveModel _fireObjectiveModel;
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject] protected GameplayEngines _gameplayEngines;

        public SetBubbleOnFireCommand() {}

        public void Execute(BubbleData bubble)
        {
            _fireObjectiveModel.bubblesOnFire.Add(bubble);

            // The model entry is added even without an engine, so burning-state checks still see
            // the bubble.
            if (_gameplayEngines.fireObjectiveEngine != null)
                _gameplayEngines.fireObjectiveEngine.AttachFireToBubble(bubble);

            _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.TORCH_LIT_BUBBLE, true);
        }
    }
}
