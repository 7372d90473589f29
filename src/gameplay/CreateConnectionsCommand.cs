/*
 * Links grid nodes into a neighbor graph by updating each node's adjacentNodes lists, then sends a
 * de-duplicated list of node pairs to the grid node engine. Each Execute overload gathers
 * surrounding nodes per node and links them through CreateGridNodeConnection.
 * CreateConnectionForAllNearbyGridNodes then adds links between same-colored bubbles, removes
 * reversed duplicates and marks gameplay state dirty. A falling bubble is linked only to
 * same-colored neighbors, and only when its count reaches three. adjacentNodes is kept symmetric,
 * and ConnectNeighborElements throws when it finds a one-sided link.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.gameplay {
    public class CreateConnectionsCommand : BaseNoAllocCommand {
        [Inject] protected GameplayStateModel _gameplayStateModel;

        [Inject] protected IGridNodeEngine _gridNodeEngine;
        [Inject] protected IBubblesEngine _bubblesEngine;

        [Inject] protected GridNodeHashSetPool _gridNodeHashSetPool;

        /// <summary>
        /// Compared against the falling bubble plus its flood-filled same-color groups; below this
        /// value the falling bubble gets no links.
        /// </summary>
        private const int MIN_BUBBLE_COUNT_FOR_EXPLOSIONS = 3;

        /// <summary>
        /// Single-node entry point. If the normal radius scan finds nothing, it falls back to a
        /// scan that also takes the collision contact point.
        /// </summary>
        public void Execute(GridNodeData gridNodeData, ContactPoint2D contactPoint, float scanRadiusCoefficient = 1) {
            var connectionsToCreate = new List<GridNodeEngine.ConnectNodesVO>(6);
            var listOfGridNodesWithTheirAdjacentNodes = new Dictionary<GridNodeData, List<GridNodeData>>();

            var adjacentGridNodes = _gridNodeEngine.GetSurroundingNodes(gridNodeData, scanRadiusCoefficient);
            if (adjacentGridNodes.Count == 0) adjacentGridNodes = _gridNodeEngine.GetSurroundingNodesAtCollision(gridNodeData, scanRadiusCoefficient, contactPoint);

            CreateGridNodeConnection(gridNodeData, adjacentGridNodes, ref connectionsToCreate);
            listOfGridNodesWithTheirAdjacentNodes[gridNodeData] = adjacentGridNodes;

            var gridNodeList = new List<GridNodeData> { gridNodeData };
            CreateConnectionForAllNearbyGridNodes(gridNodeList, connectionsToCreate, listOfGridNodesWithTheirAdjacentNodes);
        }

        /// <summary>
        /// Batch entry point. Every node's surroundings are gathered and linked first, then all
        /// nodes are checked for same-color links together. Unlike the single-node overload, there
        /// is no contact-point fallback.
        /// </summary>
        public void Execute(List<GridNodeData> gridNodeList, float scanRadiusCoefficient = 1) {
            var connectionsToCreate = new List<GridNodeEngine.ConnectNodesVO>(gridNodeList.Count * 6);
            var listOfGridNodesWithTheirAdjacentNodes = new Dictionary<GridNodeData, List<GridNodeData>>();

            foreach (var gridNodeData in gridNodeList) {

                var adjacentGridNodes = _gridNodeEngine.GetSurroundingNodes(gridNodeData, scanRadiusCoefficient);

                CreateGridNodeConnection(gridNodeData, adjacentGridNodes, ref connectionsToCreate);
                listOfGridNodesWithTheirAdjacentNodes[gridNodeData] = adjacentGridNodes;
            }

            CreateConnectionForAllNearbyGridNodes(gridNodeList, connectionsToCreate, listOfGridNodesWithTheirAdjacentNodes);
        }

        private void CreateConnectionForAllNearbyGridNodes(List<GridNodeData> gridNodeList, List<GridNodeEngine.ConnectNodesVO> connectionsToCreate, Dictionary<GridNodeData, List<GridNodeData>> adjacentNodesDictionary) {
            foreach (var gridNode in gridNodeList) {
                // The indexer needs an entry for every listed node; both Execute overloads add one
                // per node before calling here.
                var gridNodeNeighbors = adjacentNodesDictionary[gridNode];
                CheckConnectedAdjacentNodesForExplosions(gridNode, gridNodeNeighbors, ref connectionsToCreate);
            }

            // Engine connections are made only after all adjacentNodes edits, so the engine
            // receives the final pair list in a single call.
            CreateOneConnectionPerBubblePairInEngine(connectionsToCreate);

            _gameplayStateModel.isDirty = true;
        }

        /// <summary>
        /// A node holding a bubble is linked by the bubble's rules; an empty node is linked to each
        /// surrounding node it isn't already linked to. In the empty-node branch, every current
        /// neighbor of the node is queued as a pair, including older links.
        /// </summary>
        private void CreateGridNodeConnection(GridNodeData gridNodeData, List<GridNodeData> adjacentGridNodes,
            ref List<GridNodeEngine.ConnectNodesVO> connectionsToCreate) {

            if (gridNodeData.BubbleData != null) {
                CreateBubbleConnection(gridNodeData.BubbleData, adjacentGridNodes, ref connectionsToCreate);
            }
            else {
                ConnectGridNodes(gridNodeData, adjacentGridNodes);
                AddConnectionsFromAdjacentNodes(gridNodeData, ref connectionsToCreate);
            }
        }

        /// <summary>
        /// For each neighbor that holds a bubble of this node's color and is already linked to it,
        /// scans around that neighbor. It links the neighbor to any same-color bubble not yet
        /// linked with it and queues only these new pairs.
        /// </summary>
        private void CheckConnectedAdjacentNodesForExplosions(GridNodeData gridNodeData, List<GridNodeData> adjacentGridNodes,
            ref List<GridNodeEngine.ConnectNodesVO> connectionsToCreate) {

            foreach (var adjacentGridNode in adjacentGridNodes) {
                // This only checks that both nodes hold a bubble; the colors are compared on the
                // next line.
                var thisNodeIsSameColoredBubble = adjacentGridNode.BubbleData != null && gridNodeData.BubbleData != null;
                if (thisNodeIsSameColoredBubble && gridNodeData.BubbleData.color == adjacentGridNode.BubbleData.color &&
                    gridNodeData.adjacentNodes.Contains(adjacentGridNode)) {

                    var possibleConnectionsBetweenOtherSameColoredBubbles =
                        _gridNodeEngine.GetSurroundingNodes(adjacentGridNode, true);

                    foreach (var adjacentNeighbor in possibleConnectionsBetweenOtherSameColoredBubbles) {
                        var isAdjecentSameColorBubble = adjacentNeighbor.BubbleData != null &&
                                                                      adjacentNeighbor.BubbleData.color ==
                                                                      adjacentGridNode.BubbleData.color;
                        // The reverse-adjacency check skips existing links, because
                        // ConnectNeighborElements would otherwise add a duplicate or throw.
                        if (isAdjecentSameColorBubble && !adjacentNeighbor.adjacentNodes.Contains(adjacentGridNode)) {
                            ConnectNeighborElements(adjacentGridNode, adjacentNeighbor);
                            connectionsToCreate.Add(new GridNodeEngine.ConnectNodesVO(adjacentGridNode, adjacentNeighbor));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Queues one pair per current neighbor, so a node with k neighbors adds k pairs even if
        /// some of those links already existed.
        /// </summary>
        private void AddConnectionsFromAdjacentNodes(GridNodeData gridNodeData, ref List<GridNodeEngine.ConnectNodesVO> connectionsToCreate) {
            foreach (var adjacentNode in gridNodeData.adjacentNodes) {
                connectionsToCreate.Add(new GridNodeEngine.ConnectNodesVO(gridNodeData, adjacentNode));
            }
        }

        private void CreateBubbleConnection(BubbleData bubble, List<GridNodeData> adjacentGridNodes,
            ref List<GridNodeEngine.ConnectNodesVO> connectionsToCreate) {
            // A falling bubble joins only same-color neighbors, and only when its group is large
            // enough; any other bubble links to all surrounding nodes.
            if (bubble.state == BubbleState.Falling) {
                ConnectFallingBubbleForExplosion(bubble, adjacentGridNodes);
            }
            else {
                ConnectGridNodes(bubble.GridNodeData, adjacentGridNodes);
            }

            // The bubble switches to Grid once its node reports connections; a falling bubble that
            // got no links keeps its Falling state.
            if (bubble.GridNodeData.IsConnectedToOtherNodes) {
                bubble.state = BubbleState.Grid;
            }

            AddConnectionsFromAdjacentNodes(bubble.GridNodeData, ref connectionsToCreate);

            // Physics configuration is refreshed after the state may have changed, so it sees the
            // final state.
            _bubblesEngine.UpdateBubblePhysicsConfiguration(bubble);
        }

        private void ConnectFallingBubbleForExplosion(BubbleData bubble, List<GridNodeData> adjacentGridNodes) {
            var colorFloodFill = new ColorFloodFill();
            // The pooled set is reused for every fill, cleared after each one, and returned to the
            // pool once the loop ends.
            var visitedNodes = _gridNodeHashSetPool.Spawn();
            var bubblesNotInGridAndToConnect = new List<BubbleData>(6);

            // The count starts at 1 for the falling bubble. Example: two qualifying neighbors
            // whose fills report 2 and 1 nodes give 1+2+1 = 4 ≥ 3, so both are linked. One
            // neighbor whose fill reports 1 gives 2, so nothing is linked.
            var count = 1;
            foreach (var gridNode in adjacentGridNodes) {
                var adjacentGridNodeBubble = gridNode.BubbleData;
                // A neighbor qualifies when it holds a bubble of the same color whose node isn't
                // already linked to the falling bubble's node.
                var bubbleFoundIsNotInGridAndSameColor = adjacentGridNodeBubble != null
                        && !bubble.GridNodeData.adjacentNodes.Contains(adjacentGridNodeBubble.GridNodeData)
                        && adjacentGridNodeBubble.color == bubble.color;

                if (bubbleFoundIsNotInGridAndSameColor) {
                    colorFloodFill.FillFrom(gridNode, visitedNodes);
                    count += visitedNodes.Count;
                    visitedNodes.Clear();
                    bubblesNotInGridAndToConnect.Add(adjacentGridNodeBubble);
                }
            }
            _gridNodeHashSetPool.Despawn(visitedNodes);

            if (count >= MIN_BUBBLE_COUNT_FOR_EXPLOSIONS) {
                foreach (var bubbleInGridToConnect in bubblesNotInGridAndToConnect) {
                    ConnectNeighborElements(bubble.GridNodeData, bubbleInGridToConnect.GridNodeData);
                }
            }
        }

        /// <summary>
        /// Skips nodes that are already linked, so each pair is added only once to both lists.
        /// </summary>
        private static void ConnectGridNodes(GridNodeData gridNode, List<GridNodeData> adjacentGridNodes) {
            foreach (var adjacentGridNode in adjacentGridNodes) {
                if (!gridNode.adjacentNodes.Contains(adjacentGridNode)) {
                    ConnectNeighborElements(gridNode, adjacentGridNode);
                }
            }
        }

        /// <summary>
        /// Adds the link in both directions. If node2 already lists node1, the graph was one-sided
        /// and it throws, after node1 has already been changed.
        /// </summary>
        private static void ConnectNeighborElements(GridNodeData node1, GridNodeData node2) {
            node1.adjacentNodes.Add(node2);
            if (node2.adjacentNodes.Contains(node1)) {
                throw new UnityException("Bubble didn't have a neigbor but the neighbor had it");
            }
            node2.adjacentNodes.Add(node1);
        }

        /// <summary>
        /// Drops a pair when its reverse was already kept. Example: [(A,B),(B,A),(A,C)] keeps (A,B)
        /// and (A,C). An exact repeat such as (A,B),(A,B) is not matched, so both copies stay. The
        /// cost grows with the square of the pair count.
        /// </summary>
        private void CreateOneConnectionPerBubblePairInEngine(List<GridNodeEngine.ConnectNodesVO> connectionsToCreate) {
            var connectionsWithoutDoubles = new List<GridNodeEngine.ConnectNodesVO>(connectionsToCreate.Count / 2);

            for (int i = 0; i < connectionsToCreate.Count; i++) {
                var connectionIsDouble = false;
                for (int j = 0; j < connectionsWithoutDoubles.Count; j++) {
                    if (connectionsWithoutDoubles[j].node1 == connectionsToCreate[i].node2 &&
                        connectionsWithoutDoubles[j].node2 == connectionsToCreate[i].node1) {
                        connectionIsDouble = true;
                        break;
                    }
                }

                if (!connectionIsDouble) {
                    connectionsWithoutDoubles.Add(connectionsToCreate[i]);
                }
            }

            _gridNodeEngine.ConnectNodes(connectionsWithoutDoubles);
        }
    }
}
