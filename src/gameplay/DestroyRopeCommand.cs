/*
 * Rope-specific hooks for the shared segmented-connection teardown: detaches the rope from a grid
 * node's attached list and asks the ropes engine to destroy it.
 */
namespace fenlevio.gameplay {
    public class DestroyRopeCommand : DestroySegmentedConnectionCommand<RopeBehaviour, RopeData> {
        protected override void RemoveAttachedData(GridNodeData gridNode, RopeData connectionData) {
            gridNode.attachedRopes.Remove(connectionData);
        }

        protected override void CallToEngine(RopeData connectionData) {
            _gameplayEngines.ropesEngine.DestroyConnection(connectionData);
        }
    }
}
