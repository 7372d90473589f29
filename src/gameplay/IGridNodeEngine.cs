/*
 * Grid node engine: it connects nodes in batches or pairs and disconnects them, finds nodes in a
 * circular area or around a node, gives node positions, applies forces and snaps one node to
 * another.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IGridNodeEngine : IBaseEngine, IInjectable
    {
        void ConnectNodes(List<GridNodeEngine.ConnectNodesVO> connections);

        void ConnectNodes(GridNodeData node1, GridNodeData node2);

        void DisconnectNode(GridNodeData gridNodeData);

        List<GridNodeData> FindGridNodesInArea(CircularAreaVO area, bool onlyInGrid);

        /// <summary>
        /// Takes a scan radius coefficient and defaults onlyInGrid to true, while the overload
        /// without a coefficient requires onlyInGrid to be passed.
        /// </summary>
        List<GridNodeData> GetSurroundingNodes(GridNodeData gridNodeData, float scanRadiusCoefficient, bool onlyInGrid = true);
        /// <summary>
        /// Same query shape as the coefficient overload above, plus the ContactPoint2D of the
        /// collision.
        /// </summary>
        List<GridNodeData> GetSurroundingNodesAtCollision(GridNodeData gridNodeData, float scanRadiusCoefficient, ContactPoint2D contactPoint, bool onlyInGrid = true);

        List<GridNodeData> GetSurroundingNodes(GridNodeData gridNodeData, bool onlyInGrid);

        /// <summary>
        /// Returns a Vector3, while the other position getters in these engines return Vector2.
        /// </summary>
        Vector3 GetGridNodePosition(GridNodeData gridNodeData);

        Vector2 GetFakeCollisionForcedPoweredVelocity(GridNodeData data);

        void ApplyForceToGridNode(GridNodeData nodeData, Vector2 force);

        void SnapGridNode(GridNodeData collidingNode, GridNodeData targetNode);
    }
}
