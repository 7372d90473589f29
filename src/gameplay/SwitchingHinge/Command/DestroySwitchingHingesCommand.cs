/*
 * Removes the given switching hinges inside a begin/end gameplay-state-change pair, then drops
 * grid nodes left without a hinge.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay.SwitchingHinge.Command
{
	public class DestroySwitchingHingesCommand : BaseNoAllocCommand
	{
		[Inject]
		protected GameplayEngines _gameplayEngines;

		[Inject]
		protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		[Inject]
		protected GameplayStateModel _gameplayStateModel;

		public void Execute(IEnumerable<SwitchingHingeData> switchingHingesToDestroy)
		{
			_gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();
			foreach(SwitchingHingeData switchingHinge in switchingHingesToDestroy)
			{
				// Both links are cleared, so neither the bubble nor the hinge keeps referring to
				// the other after removal.
				switchingHinge.connectedBubble.switchingHinge = null;
				switchingHinge.connectedBubble = null;
				_gameplayEngines.switchingHingeEngine.RemoveSwitchingHinge(switchingHinge);
				_gameplayStateModel.isDirty = true;
			}

			// Runs once after all removals, even for an empty list, which leaves isDirty
			// untouched.
			_gameplayNoAllocCommands.DropUnhingedGridNodesCommand.Execute(GridNodesExplosionReason.None);
			_gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
		}
	}
}
