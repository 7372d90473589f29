/*
 * Sets up the objective balloon from the first config only. It records the starting height rounded
 * up, adds the balloon data to the model and hands the setup value object to the engine. With no
 * configs, nothing changes.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class BuildObjectiveBalloonCommand : BaseCommand
    {
        [Inject] protected ObjectiveBalloonModel _objectiveBalloonModel;
        [Inject] protected GameplayEngines _gameplayEngines;

        public void Execute(IEnumerable<ObjectiveBalloonConfig> objectiveBalloons)
        {
            foreach (var objectiveBalloonConfig in objectiveBalloons){
                var setupBalloonVO = new ObjectiveBalloonEngine.SetupBalloonVO
                {
                    balloonData = new ObjectiveBalloonData{hasReachedTheTop = false},
                    transformConfig = objectiveBalloonConfig.transform
                };
                // Ceil rounds up: y 12.3 gives 13 and y -2.5 gives -2. The segmented-level goal
                // adjustment subtracts this from the rounded-up level height, so a level of 50.2
                // gives 51 - 13 = 38.
                _objectiveBalloonModel.currentHighestHeight = (int) Mathf.Ceil(objectiveBalloonConfig.transform.pos.y);
                _objectiveBalloonModel.balloons.Add(setupBalloonVO.balloonData);
                _gameplayEngines.objectiveBalloonEngine.Setup(setupBalloonVO);
                // Only the first balloon is used.
                break;
            }
        }
    }
}
