/*
 * Fires a logic sender when an objective balloon climbs above a configured height inside a
 * horizontal band. Setup subscribes to the objective balloon engine's height signal, skipping this
 * when there is no engine, and the handler unsubscribes on the first height past the limit.
 */
using fenlevio.gameplay.config;
using UnityEngine;

namespace fenlevio.gameplay
{
    public class ObjectiveBalloonTriggerLogicBlock
    {
        [Inject] protected GameplayEngines _gameplayEngines;

        LogicSender _sender;
        float _height;
        float _leftBorder;
        float _rightBorder;

        public void Setup(ObjectiveBalloonTriggerLogicConfig triggerConfig, LogicLineDeserializer logicLineDeserializer)
        {
            _sender = logicLineDeserializer.ResolveSenderLines(triggerConfig.senderRef);
            _height = triggerConfig.height;
            _leftBorder = triggerConfig.leftBorder;
            _rightBorder = triggerConfig.rightBorder;
            // Without an objective balloon engine, this block never subscribes and so never fires.
            if(_gameplayEngines.objectiveBalloonEngine != null)
            {
                _gameplayEngines.objectiveBalloonEngine.BalloonReachedNewHeight.AddListener(HandleBalloonReachedNewHeight);
            }
        }

        private void HandleBalloonReachedNewHeight(ObjectiveBalloonData objectiveBalloonData, float height)
        {
            if(height > _height)
            {
                // Unsubscribes before the border test, so only the first balloon to pass the
                // height is checked. If that balloon is outside the band, for example borders -2
                // to 2 and x at 3, the sender never fires.
                _gameplayEngines.objectiveBalloonEngine.BalloonReachedNewHeight.RemoveListener(HandleBalloonReachedNewHeight);
                float x = _gameplayEngines.objectiveBalloonEngine.GetBalloonPosition(objectiveBalloonData).x;
                // Both borders are inclusive, so x equal to either edge still fires.
                if(_leftBorder <= x && x <= _rightBorder)
                {
                    _sender.Trigger();
                }
            }
        }
    }
}
