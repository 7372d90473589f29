/*
 * Removes string bouncers and their connections when the level bottom sensor reports that one of
 * them has reached the bottom. When a pin arrives, each of its connections is taken down one by
 * one; when a connection arrives, only that connection is removed. In both cases the two pins
 * forget each other as neighbours, and any pin left with no neighbours is destroyed. The listeners
 * are added on construction and removed on deconstruction.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class StringBouncerController : BaseController
    {
        [Inject] protected GameplayEngines _gameplayEngines;
        [Inject] protected ILevelBottomSensorEngine _levelBottomSensorEngine;

        protected override void OnPostConstruct()
        {
            _levelBottomSensorEngine.StringBouncerTriggerSignal.AddListener(HandleStringBouncerReachedLevelBottom);
            _levelBottomSensorEngine.StringBouncerConnectionTriggerSignal.AddListener(HandleStringBouncerConnectionReachedLevelBottom);
        }

        protected override void OnDeconstruct()
        {
            _levelBottomSensorEngine.StringBouncerTriggerSignal.RemoveListener(HandleStringBouncerReachedLevelBottom);
            _levelBottomSensorEngine.StringBouncerConnectionTriggerSignal.RemoveListener(HandleStringBouncerConnectionReachedLevelBottom);
        }
        
        /// <summary>
        /// The pin itself is destroyed only through RemoveAdjacentNodeFromNode, once its last
        /// neighbour is gone; a pin with no connections is left as it is.
        /// </summary>
        private void HandleStringBouncerReachedLevelBottom(StringBouncerData stringBouncerData)
        {
            RemoveStringBouncer(stringBouncerData);
        }

        private void HandleStringBouncerConnectionReachedLevelBottom(StringBouncerConnectionData data)
        {
            _gameplayEngines.stringBouncersEngine.DestroyConnection(data);

            data.node1.connections.Remove(data);
            data.node2.connections.Remove(data);
            
            RemoveAdjacentNodeFromNode(data.node1, data.node2);
            RemoveAdjacentNodeFromNode(data.node2, data.node1);
        }

        private void RemoveStringBouncer(StringBouncerData stringBouncerData)
        {
            // The loop relies on this pin being node1 or node2 of every connection it lists, since
            // only then do the removals below shrink this list and end the loop.
            while (stringBouncerData.connections.Count > 0)
            {
                StringBouncerConnectionData connectionToRemove = stringBouncerData.connections[stringBouncerData.connections.Count - 1];

                // Neighbour links are cut first, so a pin can be destroyed here while the
                // connection still refers to it; the connection's view is destroyed last.
                RemoveAdjacentNodeFromNode(connectionToRemove.node1, connectionToRemove.node2);
                RemoveAdjacentNodeFromNode(connectionToRemove.node2, connectionToRemove.node1);
                
                connectionToRemove.node1.connections.Remove(connectionToRemove);
                connectionToRemove.node2.connections.Remove(connectionToRemove);

                _gameplayEngines.stringBouncersEngine.DestroyConnection(connectionToRemove);
            }
        }

        private void RemoveAdjacentNodeFromNode(StringBouncerData currentNode, StringBouncerData adjacentNode)
        {
            currentNode.adjacentBouncers.Remove(adjacentNode);
            
            // A pin is destroyed as soon as its neighbour set becomes empty, for example a pin
            // that was joined only to the removed one.
            if (currentNode.adjacentBouncers.Count == 0)
            {
                _gameplayEngines.stringBouncersEngine.DestroyBouncer(currentNode);
            }
        }
    }
}
