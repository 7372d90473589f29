/*
 * Links grid nodes physically, finds nodes with circle overlap queries, and moves a colliding node
 * into a free slot beside a target. Connecting registers the two nodes' culling info with each
 * other and asks each GridNodeBehaviour to add joints to the other; disconnecting undoes both.
 * Area queries fill one shared collider buffer, keep colliders tagged as connectable and return
 * their node data in a fresh list. The surrounding-node methods size the circle from the node's
 * scan radius and drop the node itself from the result. Snapping rotates the direction to a target
 * neighbour to get candidate slots, tests them for blockers and moves the transform.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class GridNodeEngine : BaseEngine, IGridNodeEngine
    {
        public struct ConnectNodesVO
        {
            public readonly GridNodeData node1;
            public readonly GridNodeData node2;

            public ConnectNodesVO(GridNodeData node1, GridNodeData node2)
            {
                this.node1 = node1;
                this.node2 = node2;
            }
        }

        /// <summary>
        /// Multiplier for GetFakeCollisionForcedPoweredVelocity: a velocity of (1, -2) becomes (5,
        /// -10).
        /// </summary>
        private const float FAKE_COLLISION_FORCE_POWER = 5f;

        /// <summary>
        /// Reused by every FindGridNodesInArea call. Results are copied into a new list before
        /// returning, so the buffer's contents last only until the next query.
        /// </summary>
        private readonly Collider2D[] _circleCastResult = new Collider2D[1000];

        public void ConnectNodes(List<ConnectNodesVO> connections)
        {
            foreach (var connection in connections)
            {
                ConnectNodes(connection.node1, connection.node2);
            }
        }

        public void ConnectNodes(GridNodeData node1, GridNodeData node2)
        {
            PhysicsCullingInfo cullingInfo1 = node1.PhysicsCullingInfo;
            PhysicsCullingInfo cullingInfo2 = node2.PhysicsCullingInfo;
            // The culling link is made only when both nodes have culling info; otherwise that step
            // is skipped and the joints are still made.
            if (cullingInfo1 != null && cullingInfo2 != null)
            {
                cullingInfo1.AddConnectedObject(cullingInfo2);
                cullingInfo2.AddConnectedObject(cullingInfo1);
            }

            GridNodeBehaviour node1Behaviour = GetBehaviourFromData<GridNodeBehaviour>(node1);
            GridNodeBehaviour node2Behaviour = GetBehaviourFromData<GridNodeBehaviour>(node2);

            if (node1Behaviour == null || node2Behaviour == null)
            {
                throw new UnityException("Can't connect nodes that have no behaviour attached");
            }

            // Joints are added from both sides, so a pair ends up with two to four joints.
            // Connecting the same pair a second time throws from DistanceJointTo.
            node1Behaviour.DistanceJointTo(node2Behaviour);
            node2Behaviour.DistanceJointTo(node1Behaviour);
        }

        public void DisconnectNode(GridNodeData gridNodeData)
        {
            if (gridNodeData.PhysicsCullingInfo != null)
            {
                gridNodeData.PhysicsCullingInfo.Disconnect();
            }


            GridNodeBehaviour gridNodeBehaviour = GetBehaviourFromData<GridNodeBehaviour>(gridNodeData);
            // Clears this node's joints and, on each neighbour, the joints that point back to this
            // node.
            gridNodeBehaviour.RemoveDistanceJoints();
        }

        public List<GridNodeData> FindGridNodesInArea(CircularAreaVO area, bool onlyInGrid)
        {
            var alteredNodes = new List<GridNodeData>();

            // Zero means no mask, so the overload without a layer mask is used. With onlyInGrid,
            // the mask holds only the grid layer that DistanceJointTo puts connected nodes on.
            var layerMask = 0;
            if (onlyInGrid)
            {
                layerMask = 1 << LayerMask.NameToLayer(Layers.GRID);
            }

            int collidersInArea;
            collidersInArea =  layerMask == 0 ? Physics2D.OverlapCircleNonAlloc(area.center, area.radius, _circleCastResult) :
                Physics2D.OverlapCircleNonAlloc(area.center, area.radius, _circleCastResult, layerMask);

            // A full buffer of 1000 means more colliders may have overlapped than were returned,
            // so the list can be incomplete.
            if (collidersInArea == _circleCastResult.Length)
            {
                SBDebug.LogWarning("Possibly exceeded maximum amount of circle cast results");
            }

            for (int i = 0; i < collidersInArea; i++)
            {
                var col = _circleCastResult[i];
                // Only connectable-tagged colliders count, and each of them is read for a
                // GridNodeBehaviour on the same GameObject.
                if (TagsHelper.IsConnectableToGrid(col.gameObject))
                {
                    var gridNode = col.GetComponent<GridNodeBehaviour>();
                    alteredNodes.Add(gridNode.data);
                }
            }

            return alteredNodes;
        }

        public List<GridNodeData> GetSurroundingNodes(GridNodeData gridNodeData, float scanRadiusCoefficient, bool onlyInGrid)
        {
            var gridNodeBehaviour = GetBehaviourFromData<GridNodeBehaviour>(gridNodeData);
            var position = gridNodeBehaviour.transform.position;
            return GetSurroundingNodes(gridNodeData, scanRadiusCoefficient, onlyInGrid, position);
        }

        public List<GridNodeData> GetSurroundingNodesAtCollision(GridNodeData gridNodeData, float scanRadiusCoefficient, ContactPoint2D contactPoint, bool onlyInGrid)
        {
            var gridNodeBehaviour = GetBehaviourFromData<GridNodeBehaviour>(gridNodeData);

            // The centre moves from the contact point along the contact normal by the node's
            // collision radius: contact (2, 3), normal (0, 1) and radius 0.5 give (2, 3.5).
            Vector2 position = contactPoint.point;
            Vector2 offset = contactPoint.normal * gridNodeBehaviour.GetCollisionRadius();
            position += offset;

            return GetSurroundingNodes(gridNodeData, scanRadiusCoefficient, onlyInGrid, position);
        }

        private List<GridNodeData> GetSurroundingNodes(GridNodeData gridNodeData, float scanRadiusCoefficient,
            bool onlyInGrid, Vector3 position)
        {
            var gridNodeBehaviour = GetBehaviourFromData<GridNodeBehaviour>(gridNodeData);

            // The radius is the scan radius times the coefficient, for example 0.6 × 1.5 = 0.9.
            var area = new CircularAreaVO
            {
                center = position,
                radius = gridNodeBehaviour.GetAdjacentNodeScanRadius() * scanRadiusCoefficient
            };

            var nodes = FindGridNodesInArea(area, onlyInGrid);
            // The queried node can appear in its own results, so it is taken out; Remove leaves
            // the list unchanged when the node isn't there.
            nodes.Remove(gridNodeData);
            return nodes;
        }

        public List<GridNodeData> GetSurroundingNodes(GridNodeData gridNodeData, bool onlyInGrid)
        {
            // A coefficient of 1 scans exactly the node's own scan radius.
            return GetSurroundingNodes(gridNodeData, 1f, onlyInGrid);
        }

        public Vector3 GetGridNodePosition(GridNodeData gridNodeData)
        {
            GridNodeBehaviour gridNodeBehaviour = GetBehaviourFromData<GridNodeBehaviour>(gridNodeData);
            return gridNodeBehaviour.transform.position;
        }

        public Vector2 GetFakeCollisionForcedPoweredVelocity(GridNodeData data)
        {
            return GetNodeVelocity(data) * FAKE_COLLISION_FORCE_POWER;
        }

        public void ApplyForceToGridNode(GridNodeData nodeData, Vector2 force)
        {
            // Impulse mode applies the whole force at once as a change in momentum, rather than
            // spread over the physics step.
            GetBehaviourFromData<GridNodeBehaviour>(nodeData).rigidbody2DHere.
                AddForce(force, ForceMode2D.Impulse);
        }

        public void SnapGridNode(GridNodeData collidingNode, GridNodeData targetNode)
        {
            var collidingNodeBehaviour = GetBehaviourFromData<GridNodeBehaviour>(collidingNode);
            var targetNodeBehaviour = GetBehaviourFromData<GridNodeBehaviour>(targetNode);

            // There are three steps. The target neighbour nearest to the colliding node sets a
            // reference direction, rotated copies of that direction give free candidate slots, and
            // the nearest slot or a fallback becomes the new position. Only the transform moves;
            // velocity is untouched.
            var closestTargetNeighbor = FindClosestTargetNeighbor(collidingNodeBehaviour, targetNodeBehaviour);
            var potentialSnapPositions = FindPotentialSnapPositions(closestTargetNeighbor,
                targetNodeBehaviour, collidingNodeBehaviour);
            var snapPosition = FindSnapPosition(potentialSnapPositions, targetNodeBehaviour, collidingNodeBehaviour);
            collidingNodeBehaviour.transform.position = snapPosition;
        }

        /// <summary>
        /// Returns null when the target has no adjacent nodes, and FindPotentialSnapPositions then
        /// returns an empty list.
        /// </summary>
        private static Transform FindClosestTargetNeighbor(GridNodeBehaviour collidingNode, GridNodeBehaviour targetNodeBehaviour)
        {
            Transform closestTargetNeighbor = null;
            float closestNeighborDistance = float.MaxValue;
            foreach (GridNodeData targetNeighborData in targetNodeBehaviour.data.adjacentNodes)
            {
                var targetNeighborBehaviour = GetBehaviourFromData<GridNodeBehaviour>(targetNeighborData);
                var distance = Vector3.Distance(targetNeighborBehaviour.transform.position,
                    collidingNode.transform.position);
                if (distance < closestNeighborDistance)
                {
                    closestNeighborDistance = distance;
                    closestTargetNeighbor = targetNeighborBehaviour.transform;
                }
            }
            return closestTargetNeighbor;
        }

        private List<Vector3> FindPotentialSnapPositions(Transform closestTargetNeighbor, GridNodeBehaviour targetNode,
            GridNodeBehaviour collidingNode)
        {
            List<Vector3> snapPositions = new List<Vector3>();
            if (closestTargetNeighbor != null)
            {
                var targetRadius = targetNode.GetCollisionRadius();
                // The obstacle probe radius is 95% of the target radius, so a radius of 0.5 gives
                // 0.475.
                var positionOffsetToTargetNode = targetRadius * 0.95f;
                var offsetDir = closestTargetNeighbor.position - targetNode.transform.position;
                // The counter is a step count, giving rotations of 60, 120, 180, 240 and 300
                // degrees; 0 is left out because that is the neighbour's own slot. With the target
                // at (0, 0) and the neighbour at (1, 0), the candidates are (0.5, 0.87), (-0.5,
                // 0.87), (-1, 0), (-0.5, -0.87) and (0.5, -0.87).
                for (int degrees = 1; degrees <= 5; degrees++)
                {
                    var rotation = Quaternion.Euler(0, 0, degrees * 60);
                    var newPosition = rotation * offsetDir;
                    var positionToCheck = targetNode.transform.position + newPosition;

                    var maxDistanceFromCollidingNode = 2f * targetRadius;
                    // Candidates more than two target radii from the colliding node are dropped
                    // before any overlap test.
                    if (Vector3.Distance(positionToCheck, collidingNode.transform.position) > maxDistanceFromCollidingNode)
                    {
                        continue;
                    }
                    bool obstacleFree = true;

                    Collider2D[] colliders = Physics2D.OverlapCircleAll(positionToCheck, positionOffsetToTargetNode);
                    foreach (Collider2D otherCollider in colliders)
                    {
                        // A slot is blocked by any collider not tagged as non-blocking, other than
                        // the target and the colliding node themselves.
                        if (!TagsHelper.DoesNotBlockGridNodeSnap(otherCollider.gameObject) &&
                            otherCollider.gameObject != targetNode.gameObject &&
                            otherCollider.gameObject != collidingNode.gameObject)
                        {
                            obstacleFree = false;
                            break;
                        }
                    }

                    if (obstacleFree)
                    {
                        snapPositions.Add(positionToCheck);
                    }
                }
            }
            return snapPositions;
        }

        private static Vector3 FindSnapPosition(List<Vector3> potentialSnapPositions, GridNodeBehaviour targetNode, GridNodeBehaviour collidingNode)
        {
            Vector3 finalSnapPosition;
            var targetRadius = targetNode.GetCollisionRadius();
            if (potentialSnapPositions.Count > 0)
            {
                Vector3 closestPosition = default(Vector3);
                var shortestDistance = float.MaxValue;
                foreach (Vector3 position in potentialSnapPositions)
                {
                    var currentDistance = Vector3.Distance(position, collidingNode.transform.position);
                    // Strict less-than keeps the earlier candidate on a tie, which is the lower
                    // rotation step.
                    if (currentDistance < shortestDistance)
                    {
                        shortestDistance = currentDistance;
                        closestPosition = position;
                    }
                }

                finalSnapPosition = closestPosition;
            }
            else
            {
                // With no free candidate, the node goes two target radii from the target's centre,
                // towards where it is now. A radius of 0.5 with the target at the origin and the
                // colliding node at (3, 4) gives (0.6, 0.8).
                var towardsCollidingNodeDirection = collidingNode.transform.position - targetNode.transform.position;
                towardsCollidingNodeDirection.Normalize();
                finalSnapPosition = targetNode.transform.position + targetRadius * 2 * towardsCollidingNodeDirection;
            }

            return finalSnapPosition;
        }

        private static Vector2 GetNodeVelocity(GridNodeData data)
        {
            GridNodeBehaviour behaviour = GetBehaviourFromData<GridNodeBehaviour>(data);
            return behaviour.rigidbody2DHere.velocity;
        }
    }
}
