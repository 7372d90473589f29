/*
 * Rope version of the segmented connection builder: it supplies new RopeData and, after the shared
 * node linking, adds the rope to both end nodes' attachedRopes and has the ropes engine create it.
 */
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class BuildRopesCommand : BuildSegmentedConnectionCommand<RopeBehaviour, RopeConfig, RopeData>
    {
        protected override RopeData CreateDataInstance()
        {
            return new RopeData();
        }

        protected override void ExecuteTypeSpecificLinkages(GridNodeData node1, GridNodeData node2,
            RopeConfig config, RopeData data)
        {
            node1.attachedRopes.Add(data);
            node2.attachedRopes.Add(data);
            _gameplayEngines.ropesEngine.CreateConnection(config, data);
        }
    }
}
