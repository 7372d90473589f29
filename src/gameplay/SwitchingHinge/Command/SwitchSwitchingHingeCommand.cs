/*
 * Toggles each switching hinge still attached to a bubble, updates the engine, and drops grid
 * nodes that lost support. If a toggled hinge is on screen, it plays a switch sound after a short
 * real-time delay.
 */
using System.Collections;

namespace fenlevio.gameplay.SwitchingHinge.Command
{
	public class SwitchSwitchingHingeCommand : BaseNoAllocCommand
	{
		[Inject]
		protected SwitchingHingeModel _switchingHingeModel;

		[Inject]
		protected GameplayEngines _gameplayEngines;

		[Inject]
		protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		[Inject]
		protected ICoroutineRunner _coroutineRunner;

		/// <summary>
		/// A single instance, built with 0.1 seconds of unscaled time, is yielded by every sound
		/// routine.
		/// </summary>
		private readonly ReusableWaitForSecondsRealtime _audioDelay = new ReusableWaitForSecondsRealtime(0.1f);

		public void Execute()
		{
			bool hasSwitched = false;
			bool isOnScreen = false;
			foreach (SwitchingHingeData switchingHingeData in _switchingHingeModel.switchingHinges)
			{
				if(switchingHingeData.connectedBubble != null)//if it is not connected don't switch it - destroyed bubbles destroy switching hinges
				{
					switchingHingeData.isActive = !switchingHingeData.isActive;
					_gameplayEngines.switchingHingeEngine.UpdateSwitchingHinge(switchingHingeData);
					hasSwitched = true;
					if (switchingHingeData.connectedBubble.GridNodeData.isOnScreen)
					{
						isOnScreen = true;
					}
				}
			}
			// The drop runs once per call, and only if some hinge toggled.
			if (hasSwitched)
			{
				_gameplayNoAllocCommands.DropUnhingedGridNodesCommand.Execute(GridNodesExplosionReason.None);
			}

			// Only toggled hinges set isOnScreen, so detached hinges never trigger the sound.
			if (isOnScreen)
			{
				_coroutineRunner.StartRoutine(PlayDelayedSwitchOnSound());
			}
		}

		private IEnumerator PlayDelayedSwitchOnSound()
		{
			yield return _audioDelay;
			_gameplayNoAllocCommands.PlaySoundCommand.Execute(sounds.Sounds.Gameplay.SWITCHING_HINGE_ON, true);
		}
	}
}
