/*
 * Tracks a group of grid nodes built from bubble ids and collectible ids, and fires logic senders
 * as members are disconnected: one on every removal, and another once the group is empty. Setup
 * also registers the group on each node, so a disconnected node can report back through
 * GridNodeWasDisconnected.
 */
using System.Collections.Generic;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    using System.Collections.ObjectModel;

    public class GridGroupBlock
    {
        private List<GridNodeData> _groupBubbles;
        LogicSender _onAnySender;
        LogicSender _onAllSender;
        public bool isVisible;

        /// <summary>
        /// Wraps the live list, so callers see later removals but cannot modify it.
        /// </summary>
        public ReadOnlyCollection<GridNodeData> GridNodes { get { return _groupBubbles.AsReadOnly(); } }

        public void Setup(GridGroupConfig config, LogicLineDeserializer deserializer,
                          Dictionary<int, BubbleData> createdBubbles, Dictionary<int, ObjectiveCollectibleData> createdCollectibles)
        {
            _onAllSender = deserializer.ResolveSenderLines(config.onDestroyedAllSenderId);
            _onAnySender = deserializer.ResolveSenderLines(config.onDestroyedAnySenderId);

            _groupBubbles = new List<GridNodeData>();
            foreach (var bubbleId in config.bubbleIds)
            {
                GridNodeData gridNode = createdBubbles[bubbleId].GridNodeData;
                // Back-reference that lets node disconnection find every group holding this node.
                gridNode.groupsThisIsIn.Add(this);
                _groupBubbles.Add(gridNode);
            }
            foreach (var collectibleId in config.collectibleIds)
            {
                GridNodeData gridNode = createdCollectibles[collectibleId].GridNodeData;
                gridNode.groupsThisIsIn.Add(this);
                _groupBubbles.Add(gridNode);
            }
        }

        public void GridNodeWasDisconnected(GridNodeData gridNode)
        {
            // Nodes that are not in the group, or were already removed, are ignored, so repeated
            // reports of the same node fire nothing.
            var index = _groupBubbles.IndexOf(gridNode);
            if (index != -1)
            {
                _groupBubbles.RemoveAt(index);
                _onAnySender.Trigger();
                // For example, a group of 3 nodes fires the any sender three times and the all
                // sender once, on the third removal.
                if (_groupBubbles.Count == 0)
                {
                    _onAllSender.Trigger();
                }
            }
        }
    }
}
