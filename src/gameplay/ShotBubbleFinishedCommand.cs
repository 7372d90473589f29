/*
 * Runs the follow-up steps once a shot bubble has finished: one batch of board and cannon commands
 * right away, then a second batch after a fixed delay. The state model's afterBubbleShotLockCount
 * stays raised from the start of Execute until the delayed batch has run, and each batch ends by
 * dispatching its own signal.
 */
using UnityEngine;
using System.Collections;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class ShotBubbleFinishedCommand : BaseNoAllocCommand
    {
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject]
        protected FeatureFlags _featureFlags;
        [Inject]
        protected CommandFactory _commandFactory;
        [Inject]
        protected ICannonEngine _cannonEngine;
        [Inject]
        protected ICoroutineRunner _coroutineRunner;
        [Inject]
        protected GameplayStateModel _gameplayStateModel;
        [Inject]
        protected CannonModel _cannonModel;
        [Inject]
        protected GameplaySignals _gameplaySignals;

        /// <summary>
        /// Seconds between the immediate batch in Execute and the delayed batch in the coroutine.
        /// </summary>
        private const float AFTER_SHOT_DELAY = 0.3f;

        public void Execute()
        {
            // Raised here and lowered only at the end of the delayed routine, so the count is held
            // for the whole 0.3 second window; being a counter, it can be held by more than one
            // Execute at once.
            _gameplayStateModel.afterBubbleShotLockCount++;
            _gameplayNoAllocCommands.UpdatePigeonHousePenaltyCommand.Execute ();
            _gameplayNoAllocCommands.ToggleIronMagnetsCommand.Execute ();
            _gameplayNoAllocCommands.FireLogicTriggerBlocksCommand.Execute (LogicTriggerType.ShotFinished);
            // The tutorial check is skipped once the cannon is out of shots; every other step
            // still runs.
            if(!_cannonModel.IsOutOfShots)
            {
                _gameplayNoAllocCommands.CheckForTutorialAfterShot.Execute ();
            }
            _gameplayNoAllocCommands.GrowFireObjectiveFlammablesCommand.Execute ();
            _gameplayNoAllocCommands.TickColorSequencersCommand.Execute ();
            _gameplayNoAllocCommands.ActivateNextGeyserCommand.Execute ();
            _gameplayNoAllocCommands.LoadCannonCommand.Execute ();
            // The flat charge rate is added only when the feature flag is on, and this command
            // comes from the factory rather than the injected command set.
            if (_featureFlags.companionFlatChargeRate)
            {
                _commandFactory.Get<AddFlatChargeRateCommand> ().Execute ();
            }
            _cannonEngine.SetCharacterShootingAnimation(false);
            _gameplaySignals.ShotBubbleFinishedSignal.Dispatch();
            // Execute returns before the delayed steps run, because the routine is handed to the
            // injected runner.
            _coroutineRunner.StartRoutine (DelayedActionsAfterShotFinishedRoutine ());
        }

        private IEnumerator DelayedActionsAfterShotFinishedRoutine()
        {
            yield return new WaitForSeconds (AFTER_SHOT_DELAY);

            _gameplayNoAllocCommands.SwitchSwitchingHingeCommand.Execute();
            _gameplayNoAllocCommands.SwitchGolemBubblesCommand.Execute();
            _gameplayNoAllocCommands.RotateHingesCommand.Execute();
            _gameplayNoAllocCommands.AdvanceArrowPowerUpsRotationCommand.Execute ();
            // The decrement comes before DelayedShotBubbleFinishedSignal, so listeners already see
            // the lowered count.
            _gameplayStateModel.afterBubbleShotLockCount--;
            _gameplaySignals.DelayedShotBubbleFinishedSignal.Dispatch ();
        }
    }
}
