/*
 * Toggles every switching hinge that still has a bubble attached and refreshes its view. If any
 * hinge was toggled, grid nodes no longer held are dropped. If at least one toggled hinge's bubble
 * is on screen, the switch-on sound plays once after 0.1 s of real time, through the coroutine
 * runner.
 */
using System.Collections;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class SwitchSwitchingHingeCommand : BaseNoAllocCommand
    {
        [Inject] protected SwitchingHingeModel _switchingHingeModel;
        [Inject] protected GameplayEngines _gameplayEngines;
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject] protected ICoroutineRunner _coroutineRunner;

        /// <summary>
        /// One realtime wait is reused across calls; because it uses real time, a slowed or paused
        /// game clock does not stretch the delay.
        /// </summary>
        private readonly ReusableWaitForSecondsRealtime _audioDelay = new ReusableWaitForSecondsRealtime(0.1f);

        public void Execute()
        {
            bool didSwitchAnySwitchingHinge = false;
            bool bubbleOnScreen = false;
            foreach (var switchingHingeData in _switchingHingeModel.switchingHinges)
            {
                // Hinges with no bubble are skipped and left as they are; they count toward
                // neither the node drop nor the sound.
                if(switchingHingeData.connectedBubble == null) continue;
                           
                switchingHingeData.isActive = ! switchingHingeData.isActive;
                _gameplayEngines.switchingHingeEngine.UpdateSwitchingHinge(switchingHingeData);
                didSwitchAnySwitchingHinge = true;

                if (switchingHingeData.connectedBubble.GridNodeData.isOnScreen)
                {
                    bubbleOnScreen = true;
                }
            }

            if (didSwitchAnySwitchingHinge)
            {
                _gameplayNoAllocCommands.DropUnhingedGridNodesCommand.Execute(GridNodesExplosionReason.None);
            }

            if (bubbleOnScreen)
            {
                // The sound starts once per call, however many on-screen hinges were toggled.
                _coroutineRunner.StartRoutine(PlayDelayedSwitchOnSound());
            }
        }

        private IEnumerator PlayDelayedSwitchOnSound()
        {
            yield return _audioDelay;
            _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.SWITCHING_HINGE_ON, true);
        }
    }
}
