/*
 * Removes bouncers that reach the level bottom, reacting to three signals from the level bottom
 * sensor engine. Plain bouncers are destroyed directly. String bouncers form a graph: each pin
 * lists its connections and its adjacent pins, each connection names its pins node1 and node2, and
 * a pin is destroyed once its adjacent list is empty. Listeners added in OnPostConstruct are
 * removed with the same handlers in OnDeconstruct.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class BouncerController : BaseController {
	
        //-- Constructors ---------------------------------------------------------
        //-------------------------------------------------------------------------
        #region Constructors

        public BouncerController() : base() {
        }

        #endregion

        //-- Dependencies ---------------------------------------------------------
        //-------------------------------------------------------------------------
        #region Dependencies

        [Inject]
        protected GameplayEngines _gameplayEngines;

        [Inject]
        protected ILevelBottomSensorEngine _levelBottomSensorEngine;

        #endregion


        //-- Methods --------------------------------------------------------------
        //-------------------------------------------------------------------------
        #region Methods

        protected override void OnPostConstruct() {
            _levelBottomSensorEngine.BouncerTriggerSignal.AddListener(HandleBouncerReachedLevelBottom); 
            _levelBottomSensorEngine.StringBouncerTriggerSignal.AddListener(HandleStringBouncerReachedLevelBottom);
            _levelBottomSensorEngine.StringBouncerConnectionTriggerSignal.AddListener(HandleStringBouncerConnectionReachedLevelBottom);
        }

        protected override void OnDeconstruct() {
            _levelBottomSensorEngine.BouncerTriggerSignal.RemoveListener(HandleBouncerReachedLevelBottom);
            _levelBottomSensorEngine.StringBouncerTriggerSignal.RemoveListener(HandleStringBouncerReachedLevelBottom);
            _levelBottomSensorEngine.StringBouncerConnectionTriggerSignal.RemoveListener(HandleStringBouncerConnectionReachedLevelBottom);
        }

        private void HandleBouncerReachedLevelBottom(BouncerData bouncerData) {
            _gameplayEngines.bouncersEngine.DestroyBouncer(bouncerData);
        }

        private void HandleStringBouncerReachedLevelBottom(StringBouncerData stringBouncerData) {
            RemoveStringBouncer(stringBouncerData);
        }

        /// <summary>
        /// When one connection falls, its view is destroyed, it is unlinked from both pins, and
        /// each pin forgets the other, which destroys any pin left without neighbours.
        /// </summary>
        private void HandleStringBouncerConnectionReachedLevelBottom(StringBouncerConnectionData data)
        {
            _gameplayEngines.bouncersEngine.DestroyStringBouncerConnection(data);
            data.node1.connections.Remove(data);
            data.node2.connections.Remove(data);

            RemoveAdjacentNodeFromNode(data.node1, data.node2);
            RemoveAdjacentNodeFromNode(data.node2, data.node1);
        }

        private void RemoveStringBouncer(StringBouncerData stringBouncerData) {
            // Takes the last connection each time; because this pin is one of that connection's
            // nodes, unlinking also removes it from this list, and that is what makes the count
            // shrink. Example: pin A linked to B and C drops C, then B, and A is destroyed when
            // its last neighbour goes. A pin with no connections leaves at once and is not
            // destroyed here.
            while (stringBouncerData.connections.Count > 0) {
                StringBouncerConnectionData stringBouncerConnectionData = stringBouncerData.connections[stringBouncerData.connections.Count-1];

                RemoveAdjacentNodeFromNode(stringBouncerConnectionData.node1, stringBouncerConnectionData.node2);
                RemoveAdjacentNodeFromNode(stringBouncerConnectionData.node2, stringBouncerConnectionData.node1);

                stringBouncerConnectionData.node1.connections.Remove(stringBouncerConnectionData);
                stringBouncerConnectionData.node2.connections.Remove(stringBouncerConnectionData);

                _gameplayEngines.bouncersEngine.DestroyStringBouncerConnection(stringBouncerConnectionData);
            }
        }

        /// <summary>
        /// Removes the link in one direction only, so callers call it twice with the nodes swapped.
        /// </summary>
        private void RemoveAdjacentNodeFromNode(StringBouncerData currentNode, StringBouncerData adjacentNode) {
            currentNode.adjacentBouncers.Remove(adjacentNode);
            if (currentNode.adjacentBouncers.Count == 0) {
                _gameplayEngines.bouncersEngine.DestroyStringBouncer(currentNode);
            }
        }

        #endregion
    }
}
