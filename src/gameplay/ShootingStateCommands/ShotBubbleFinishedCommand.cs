/*
 * Runs the end-of-shot steps in a fixed order: pigeon house penalty, iron magnets, logic triggers,
 * tutorial hint, fire objective flammables and cannon reload. It then optionally adds a flat
 * charge, stops the shooting animation, and schedules a delayed hinge switch.
 */
using UnityEngine;

namespace fenlevio.gameplay.ShootingStateCommands
{
	public class ShotBubbleFinishedCommand : BaseNoAllocCommand
	{
		[Inject]
		protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		[Inject]
		protected FeatureFlags _featureFlags;

		[Inject]
		protected foundation.CommandFactory _commandFactory;

		[Inject]
		protected ICannonEngine _cannonEngine;

		[Inject]
		protected ICoroutineRunner _coroutineRunner;

		/// <summary>
		/// Delay in seconds; WaitForSeconds uses scaled time, so the delay stretches or pauses with
		/// Time.timeScale.
		/// </summary>
		private const float AFTER_SHOT_DELAY = 0.3f;

		public void Execute()
		{
			_gameplayNoAllocCommands.UpdatePigeonHousePenaltyCommand.Execute();
			_gameplayNoAllocCommands.ToggleIronMagnetsCommand.Execute();
			_gameplayNoAllocCommands.FireLogicTriggerBlocksCommand.Execute(config.LogicTriggerType.ShotFinished);
			_gameplayNoAllocCommands.CheckLightTutorialAimHereShouldShowCommand.Execute();
			_gameplayNoAllocCommands.GrowFireObjectiveFlammablesCommand.Execute();
			_gameplayNoAllocCommands.LoadCannonCommand.Execute();
			if (_featureFlags.companionFlatChargeRate)
			{
				_commandFactory.Get<AddFlatChargeRateCommand>().Execute();
			}
			_cannonEngine.SetCharacterShootingAnimation(false);
			// The hinge switch runs on the shared coroutine runner, so Execute returns before the
			// switch happens.
			_coroutineRunner.StartRoutine(DelayedActionsAfterShotFinishedRoutine());
		}

		private System.Collections.IEnumerator DelayedActionsAfterShotFinishedRoutine()
		{
			yield return new WaitForSeconds(AFTER_SHOT_DELAY);
			_gameplayNoAllocCommands.SwitchSwitchingHingeCommand.Execute();
		}
	}
}
