/*
 * Spring version of the segmented connection builder: it supplies new SpringData and, after the
 * shared node linking, adds the spring to both end nodes' attachedSprings and has the spring
 * engine create it.
 */
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class BuildSpringsCommand : BuildSegmentedConnectionCommand<SpringBehaviour, SpringConfig, SpringData>
    {
        protected override SpringData CreateDataInstance()
        {
            return new SpringData();
        }

        protected override void ExecuteTypeSpecificLinkages(GridNodeData node1, GridNodeData node2,
            SpringConfig config, SpringData data)
        {
            node1.attachedSprings.Add(data);
            node2.attachedSprings.Add(data);
            _gameplayEngines.springEngine.CreateConnection(config, data);
        }
    }
}
