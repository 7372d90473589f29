/*
 * Builds and removes the physics links between neighbouring grid nodes, and switches a node's body
 * between culled, static and fully simulated states. Each link to a neighbour is a
 * NeighborConnection holding one or two DistanceJoint2D components. These joints live on this
 * node's GameObject and point at the neighbour's rigidbody, and they are recycled through a local
 * pool. A connection is one-sided, so a linked pair needs DistanceJointTo on both nodes; the
 * removal and cull methods reach into the neighbour's list to keep both sides in step. Scan and
 * collision radii come from an IAdjacentNodeScanner component on the same GameObject, looked up in
 * Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    [SelectionBase]
    public class GridNodeBehaviour : DataBehaviour<GridNodeData>, ICullableBehaviour
    {
        public const float DEFAULT_ADJACENT_NODES_SCAN_RADIUS_COEFFICIENT = 1.5f;

        public Rigidbody2D rigidbody2DHere;

        private IAdjacentNodeScanner _adjacentNodeScanner;


        private const float GRID_UNIT_SIZE = 1f;
        private const float DOUBLE_JOINT_CENTER_OFFSET = 0.25f;
        /// <summary>
        /// This is the length of a side joint, from an anchor 0.25 to the side of this node's
        /// centre to the neighbour's centre one unit away: sqrt(1 + 0.0625) ≈ 1.031.
        /// </summary>
        private readonly float DOUBLE_JOINT_DISTANCE = (Vector2.left * GRID_UNIT_SIZE - Vector2.up * DOUBLE_JOINT_CENTER_OFFSET).magnitude;

        /// <summary>
        /// Holds disabled joints for reuse; it starts with room for 20 and grows as needed.
        /// </summary>
        private readonly List<DistanceJoint2D> _jointsPool = new List<DistanceJoint2D>(20);
        private readonly List<NeighborConnection> _neighborConnections = new List<NeighborConnection>(6);

        protected void Awake()
        {
            _adjacentNodeScanner = GetComponent<IAdjacentNodeScanner>();
        }

        public float GetAdjacentNodeScanRadius()
        {
            return _adjacentNodeScanner.GetAdjacentNodeScanRadius();
        }

        public float GetCollisionRadius()
        {
            return _adjacentNodeScanner.GetCollisionRadius();
        }

        public void DistanceJointTo(GridNodeBehaviour otherNode)
        {
            // Throws if the neighbour is already listed, so a node holds at most one connection
            // per neighbour.
            foreach (NeighborConnection neighborConnection in _neighborConnections)
            {
                if (neighborConnection.neighbor == otherNode)
                {
                    throw new UnityException("Neighbors can be connected only once");
                }
            }

            Vector2 relative = otherNode.transform.position - transform.position;
            var neighborConnectionCreate = new NeighborConnection();
            neighborConnectionCreate.neighbor = otherNode;
            // A weak-connecting node linking to a non-sticky neighbour gets one centre-to-centre
            // joint of one unit. Every other case gets two joints, anchored on either side of the
            // line between the centres.
            if (data.isWeakConnecting && otherNode.data.StickyBubbleData == null)
            {
                neighborConnectionCreate.joints = new DistanceJoint2D[1];
                neighborConnectionCreate.joints[0] = SpawnDistanceJoint();
                SetupDistanceJoint(neighborConnectionCreate.joints[0], this, otherNode, 
                    Vector3.zero, GRID_UNIT_SIZE);
            }
            else
            {
                // The perpendicular has the same length as relative, so the 0.25 factor gives an
                // offset of a quarter of the centre distance. For a neighbour at relative (1, 0),
                // the offsets are (0, 0.25) and (0, -0.25).
                var perpendicular = new Vector2(-relative.y, relative.x);
                var offset = DOUBLE_JOINT_CENTER_OFFSET * perpendicular;
                neighborConnectionCreate.joints = new DistanceJoint2D[2];
                neighborConnectionCreate.joints[0] = SpawnDistanceJoint();
                neighborConnectionCreate.joints[1] = SpawnDistanceJoint();
                SetupDistanceJoint(neighborConnectionCreate.joints[0], this, otherNode, 
                    offset, DOUBLE_JOINT_DISTANCE);
                SetupDistanceJoint(neighborConnectionCreate.joints[1], this, otherNode, 
                    -offset, DOUBLE_JOINT_DISTANCE);
            }

            // Putting the node on the grid layer is what makes it visible to the engine's
            // onlyInGrid area scans.
            gameObject.layer = LayerMask.NameToLayer(Layers.GRID);
            _neighborConnections.Add(neighborConnectionCreate);
        }

        /// <summary>
        /// Returns the matching connection's joints to the pool and drops the entry; an unknown
        /// neighbour changes nothing.
        /// </summary>
        public void RemoveJointsWith(GridNodeBehaviour otherBubble)
        {
            int removeIndex = -1;
            for (int i = 0; i < _neighborConnections.Count; i++)
            {
                NeighborConnection connection = _neighborConnections[i];
                if (connection.neighbor == otherBubble)
                {
                    foreach (DistanceJoint2D distanceJoint2D in connection.joints)
                    {
                        DespawnDistanceJoint(distanceJoint2D);
                    }
                    removeIndex = i;
                    break;
                }
            }

            if (removeIndex >= 0)
            {
                _neighborConnections.RemoveAt(removeIndex);
            }
        }

        public void RemoveDistanceJoints()
        {
            // Each pass removes the last entry from both sides. The own removal always finds that
            // entry, because the entry's neighbour is what gets matched. So the list shrinks by
            // one every pass and the loop ends.
            while (_neighborConnections.Count > 0)
            {
                NeighborConnection connection = _neighborConnections[_neighborConnections.Count - 1];
                connection.neighbor.RemoveJointsWith(this);
                RemoveJointsWith(connection.neighbor);
            }
        }

        private static void SetupDistanceJoint(DistanceJoint2D joint, GridNodeBehaviour nodeFrom, 
            GridNodeBehaviour nodeTo, Vector3 centerOffset, float distance)
        {
            joint.enabled = true;
            joint.enableCollision = false;
            joint.connectedBody = nodeTo.rigidbody2DHere;
            // The anchor is stored in local space, converted back from the world point shifted by
            // centerOffset. connectedAnchor zero pins the other end to the neighbour body's
            // origin.
            joint.anchor = nodeFrom.transform.InverseTransformPoint(nodeFrom.transform.position + centerOffset);
            joint.connectedAnchor = Vector2.zero;
            joint.distance = distance;
            joint.maxDistanceOnly = false;
        }

        public void SetNotSimulated()
        {
            SetIsCulled(true);
        }

        /// <summary>
        /// Only the body changes here; the joints keep whatever enabled state they had.
        /// </summary>
        public void SetStaticSimulated()
        {
            SetRigidbodyStaticAndSimulated();
        }

        public void SetFullSimulated()
        {
            SetIsCulled(false);
        }

        /// <summary>
        /// Culling disables only this node's own joints. Unculling enables them and also the
        /// neighbour's joints that point back here, so a pair is live again as soon as either side
        /// is unculled.
        /// </summary>
        private void SetIsCulled(bool isCulled)
        {
            for (int i = 0; i < _neighborConnections.Count; i++)
            {
                NeighborConnection connection = _neighborConnections[i];
                for (int jointIndex = 0; jointIndex < connection.joints.Length; jointIndex++)
                {
                    connection.joints[jointIndex].enabled = !isCulled;
                }

                if (!isCulled)
                {
                    for (int neighborConnectionIndex = 0; neighborConnectionIndex < connection.neighbor._neighborConnections.Count; neighborConnectionIndex++)
                    {
                        NeighborConnection neighborConnection = connection.neighbor._neighborConnections[neighborConnectionIndex];
                        if (neighborConnection.neighbor == this)
                        {
                            for (int jointIndex = 0; jointIndex < neighborConnection.joints.Length; jointIndex++)
                            {
                                neighborConnection.joints[jointIndex].enabled = true;
                            }
                        }
                    }
                }
            }

            if (isCulled)
            {
                SetRigidbodyNotSimulated();
            }
            else
            {
                SetRigidbodyDynamicAndSimulated();
            }
        }

        private void SetRigidbodyNotSimulated()
        {
            rigidbody2DHere.simulated = false;
            rigidbody2DHere.bodyType = RigidbodyType2D.Static;
            rigidbody2DHere.Sleep();
        }

        private void SetRigidbodyStaticAndSimulated()
        {
            rigidbody2DHere.simulated = true;
            rigidbody2DHere.bodyType = RigidbodyType2D.Static;
            rigidbody2DHere.Sleep();
        }

        private void SetRigidbodyDynamicAndSimulated()
        {
            rigidbody2DHere.simulated = true;
            rigidbody2DHere.bodyType = RigidbodyType2D.Dynamic;
            rigidbody2DHere.WakeUp();
        }

        /// <summary>
        /// Takes the most recently returned joint first. With an empty pool, a new component is
        /// added to this GameObject; these methods add joint components but never destroy them.
        /// </summary>
        private DistanceJoint2D SpawnDistanceJoint()
        {
            DistanceJoint2D joint = null;
            if (_jointsPool.Count > 0)
            {
                joint = _jointsPool[_jointsPool.Count - 1];
                _jointsPool.RemoveAt(_jointsPool.Count - 1);
            }
            else
            {
                joint = gameObject.AddComponent<DistanceJoint2D>();
            }

            return joint;
        }

        private void DespawnDistanceJoint(DistanceJoint2D joint)
        {
            // A joint is disabled before pooling so it exerts no force until SetupDistanceJoint
            // enables it again.
            joint.enabled = false;
            _jointsPool.Add(joint);
        }
    }
}
