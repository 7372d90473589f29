/*
 * Builds turbine data for each config by resolving its connected grid node and an optional
 * clogging node through the reference map of already created grid nodes. It links the turbine into
 * both nodes' lists and hands it to the turbine engine, so grid nodes must be built before this
 * command runs.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay {
    public class BuildTurbinesForGridNodesCommand : BaseCommand {
        [Inject] protected GameplayEngines _gameplayEngines;

        public void Execute(IEnumerable<TurbineConfig> turbines, LevelElementsReferenceMapping referenceMap) {
            foreach(TurbineConfig turbine in turbines) {
                int referenceId = turbine.referenceId;
                // A reference id of -1 means no node was assigned; a turbine cannot exist without
                // a connected node, so the build throws here.
                if(referenceId == -1) throw new UnityException("Turbined grid node for turbine is not set");
                GridNodeData connectedGridNode = referenceMap.createdGridNodes[referenceId];

                int cloggingReferenceId = turbine.cloggingBubble;
                // For the clogging bubble, -1 is allowed and leaves the turbine without a clogging
                // node.
                GridNodeData cloggingGridNode = cloggingReferenceId != -1 ? referenceMap.createdGridNodes[cloggingReferenceId] : null;

                TurbineData turbineData = new TurbineData {
                    turbineType = turbine.type,
                    duration = turbine.duration,
                    force = turbine.force,
                    connectedGridNode = connectedGridNode,
                    cloggingGridNode = cloggingGridNode
                };

                // The connected node keeps its turbines and the clogging node keeps the turbines
                // it clogs, so either side can find the turbine later.
                connectedGridNode.turbines.Add(turbineData);

                if(cloggingGridNode != null) cloggingGridNode.cloggedTurbines.Add(turbineData);

                _gameplayEngines.turbineEngine.Create(turbineData);
            }
        }
    }
}
