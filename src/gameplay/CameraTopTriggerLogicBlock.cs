/*
 * Fires a logic sender once the screen top scrolls above a configured height. Setup subscribes the
 * check to the per-frame update, and the check unsubscribes itself after firing.
 */
using fenlevio.gameplay.config;
using UnityEngine;

namespace fenlevio.gameplay
{
    public class CameraTopTriggerLogicBlock
    {
        [Inject] protected GameplayEngines _gameplayEngines;
        [Inject] protected ILevelScrollEngine _levelScrollEngine;
        [Inject] protected IUpdateEngine _updateEngine;

        LogicSender _sender;
        float _height;

        public void Setup(CameraTopTriggerLogicConfig triggerConfig, LogicLineDeserializer logicLineDeserializer)
        {
            _sender = logicLineDeserializer.ResolveSenderLines(triggerConfig.senderRef);
            _height = triggerConfig.height;
            _updateEngine.UpdateSignal.AddListener(CheckForTrigger);
        }

        private void CheckForTrigger(float deltaTime)
        {
            // Strictly greater, so a screen top exactly at the height does not fire. Removing the
            // listener right after triggering makes the block one-shot.
            if (_levelScrollEngine.GetCurrentScreenTopY() > _height)
            {
                _sender.Trigger();
                _updateEngine.UpdateSignal.RemoveListener(CheckForTrigger);
            }
        }

    }
}
