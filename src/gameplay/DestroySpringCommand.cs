/*
 * Adapts the generic segmented-connection destroy command to springs by removing the spring from
 * its grid node's attached springs and telling the spring engine to destroy it.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class DestroySpringCommand : DestroySegmentedConnectionCommand<SpringBehaviour, SpringData>
    {
        protected override void RemoveAttachedData(GridNodeData gridNode, SpringData connectionData)
        {
            gridNode.attachedSprings.Remove(connectionData);
        }

        protected override void CallToEngine(SpringData connectionData)
        {
            _gameplayEngines.springEngine.DestroyConnection(connectionData);
        }
    }
}
