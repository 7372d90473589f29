/*
 * Attaches lifting balloons to grid nodes that were already built. Each config's reference id is
 * resolved through the reference map, and a balloon data object is linked to that node in both
 * directions. The balloon is then configured for physics culling and created in the engine with
 * its transform and force.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class BuildLiftingBalloonsCommand : BaseCommand
    {
        [Inject] protected GameplayEngines _gameplayEngines;
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        public void Execute(IEnumerable<LiftingBalloonConfig> liftingBalloons, LevelElementsReferenceMapping referenceMap)
        {
            foreach (var liftingBalloon in liftingBalloons)
            {
                var referenceId = liftingBalloon.referenceId;
                // The id must already be registered by the bubble, iron bubble or collectible
                // builders, so those have to run before this command.
                var gridNodeData = referenceMap.createdGridNodes[referenceId];
                BuildLiftingBalloonForBubble(gridNodeData, liftingBalloon);
            }
        }

        private void BuildLiftingBalloonForBubble(GridNodeData gridNodeData, LiftingBalloonConfig liftingBalloonConfig)
        {
            var liftingBalloonData = new LiftingBalloonData
            {
                connectedGridNode = gridNodeData
            };
            // A node can carry several balloons, since each one is appended to the node's list
            // while the balloon points back at the node.
            gridNodeData.attachedBalloons.Add(liftingBalloonData);
            _gameplayNoAllocCommands.ConfigurePhysicsCullingDataCommand.Execute(liftingBalloonData);
            _gameplayEngines.liftingBalloonEngine.CreateBalloon(
                new LiftingBalloonEngine.CreateBalloonVO
                {
                    balloonData = liftingBalloonData,
                    transform = liftingBalloonConfig.transform,
                    force = liftingBalloonConfig.force
                });
        }
    }
}
