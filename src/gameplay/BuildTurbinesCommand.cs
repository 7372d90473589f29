/*
 * Creates turbines attached to grid nodes. Each turbine needs a connected node, and an unset
 * reference (-1) throws. The clogging bubble is optional, with -1 meaning none. The data is added
 * to the connected node's turbines and, if present, to the clogging node's cloggedTurbines before
 * the engine creates the turbine.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class BuildTurbinesCommand : BaseCommand
    {
        [Inject]
        protected GameplayEngines _gameplayEngines;

        public void Execute(IEnumerable<config.TurbineConfig> turbines, LevelElementsReferenceMapping referenceMap)
        {
            foreach (var turbine in turbines)
            {
                var connectedRefIndex = turbine.referenceId;
                if (connectedRefIndex == -1)
                {
                    throw new UnityEngine.UnityException("Turbined grid node for turbine is not set");
                }

                // Any reference other than -1 must be a key in createdGridNodes, or the indexer
                // throws.
                var connectedGridNode = referenceMap.createdGridNodes[connectedRefIndex];
                var cloggingRefIndex = turbine.cloggingBubble;
                // With no clogging bubble, cloggingGridNode stays null and is not linked below.
                var cloggingGridNode = cloggingRefIndex == -1 ? null : referenceMap.createdGridNodes[cloggingRefIndex];

                var data =  new TurbineData
                {
                    turbineType = turbine.type,
                    duration = turbine.duration,
                    force = turbine.force,
                    connectedGridNode = connectedGridNode,
                    cloggingGridNode = cloggingGridNode
                };

                connectedGridNode.turbines.Add(data);

                if (cloggingGridNode != null)
                {
                    cloggingGridNode.cloggedTurbines.Add(data);
                }
                
                _gameplayEngines.turbineEngine.Create(data);
            }
        }

    }
}
