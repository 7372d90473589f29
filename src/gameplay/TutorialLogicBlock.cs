/*
 * Shows a configured tutorial when its logic receiver fires, optionally after a delay, running the
 * wait on the injected coroutine runner because this class is not a MonoBehaviour.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class TutorialLogicBlock
    {
        [Inject]
        protected ICoroutineRunner _coroutineRunner;
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject]
        protected IBlockInputEngine _blockInputEngine;

        private LogicReceiver _receiver;
        private float _delay;

        public TutorialName TutorialName { get; private set; }

        public void Setup(TutorialLogicConfig config, LogicLineDeserializer deserializer)
        {
            TutorialName = config.tutorialName;
            _delay = config.delay;
            _receiver = deserializer.ResolveReceiverLines(config.receiverRef);
            _receiver.onTriggered.AddListener(HandleReceiverTriggered);
        }

        private void HandleReceiverTriggered()
        {
            _coroutineRunner.StartRoutine(Run());
        }

        private IEnumerator Run()
        {
            // A positive delay locks input for its duration: with delay 1.5, input is blocked for
            // 1.5 s, unlocked, then the tutorial shows; zero or negative shows it at once.
            if (_delay > 0)
            {
                BlockInputToken token = _blockInputEngine.LockInput("TutorialLogicBlock");
                yield return new WaitForSeconds(_delay);
                _blockInputEngine.UnlockInput(token);
            }
            _gameplayNoAllocCommands.ShowTutorialCommand.Execute(TutorialName);
        }
    }
}
