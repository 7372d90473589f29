/*
 * Pops one lifting balloon: unlinks it from its grid node in both directions, asks the lifting
 * balloon engine to destroy it, then plays the popped sound effect.
 */
using fenlevio.application;
using UnityEngine;

namespace fenlevio.gameplay
{
    public class DestroyLiftingBalloonCommand : BaseNoAllocCommand
    {
        [Inject] protected GameplayEngines _gameplayEngines;
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        public void Execute(LiftingBalloonData balloon)
        {
            // The balloon must still have a grid node here. Removing it from the node's list first
            // is what lets the connected-balloons command loop until that list is empty.
            balloon.connectedGridNode.attachedBalloons.Remove(balloon);
            balloon.connectedGridNode = null;
            _gameplayEngines.liftingBalloonEngine.DestroyBalloon(balloon);

            var playSoundCommandData = new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Gameplay.LIFTING_BALLOON_POPPED);
            _gameplayNoAllocCommands.PlaySoundCommand.Execute(playSoundCommandData);
        }
    }
}
