using System.Collections.Generic;
using System.Linq;

namespace fenlevio.gameplay
{
    public abstract class UpdateGridNodesCommand : BaseNoAllocCommand
    {
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject]
        protected IGridNodeEngine _gridNodeEngine;
        [Inject]
        protected LevelModel _levelModel;

        /// <summary>
        /// Detatches the given GridNodeData from its' current neighbours.
        /// Additionally destorys the physical connections to it if existent 
        /// (f.e. springs or ropes that were attached to the given GridNodeData)
        /// </summary>
        protected void DisconnectGridNode(GridNodeData gridNodeData)
        {
            // The node is removed from each neighbour's list and then its own list is cleared,
            // which keeps adjacency symmetric.
            foreach (var adjacentNode in gridNodeData.adjacentNodes)
            {
                adjacentNode.adjacentNodes.Remove(gridNodeData);
            }

            gridNodeData.adjacentNodes.Clear();

            // This loop re-reads index 0. It relies on DestroyRopeCommand taking the rope out of
            // attachedRopes, or the loop would not end. Springs below follow the same rule.
            while (gridNodeData.attachedRopes.Count > 0)
            {
                var ropeData = gridNodeData.attachedRopes[0];
                _gameplayNoAllocCommands.RemovePhysicsCullingDataCommand.Execute(ropeData);
                _gameplayNoAllocCommands.DestroyRopeCommand.Execute(ropeData);
            }

            while (gridNodeData.attachedSprings.Count > 0)
            {
                var springData = gridNodeData.attachedSprings[0];
                _gameplayNoAllocCommands.RemovePhysicsCullingDataCommand.Execute(springData);
                _gameplayNoAllocCommands.DestroySpringCommand.Execute(springData);
            }

            // disconnect from all grid groups
            foreach (var gridGroup in gridNodeData.groupsThisIsIn)
            {
                gridGroup.GridNodeWasDisconnected(gridNodeData);
            }

            _gridNodeEngine.DisconnectNode(gridNodeData);
        }

        /// <summary>
        /// Disconnects and removes a given grid node (mostly used for obstacles like stars/honeys/steels/...). 
        /// Do not use this when you only want to drop a bubble, in such cases use the DropGridNodeData command!
        /// </summary>
        protected void DisconnectAndRemoveNode(GridNodeData gridNodeData)
        {
            // The node is disconnected before it leaves the level model and physics culling.
            DisconnectGridNode(gridNodeData);

            _levelModel.RemoveGridNode(gridNodeData);
            _gameplayNoAllocCommands.RemovePhysicsCullingDataCommand.Execute(gridNodeData);
        }
    }
}
