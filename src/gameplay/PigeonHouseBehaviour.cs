/*
 * Links a physics-driven house to neighbouring grid bubbles with fixed-length 2D distance joints
 * and drives its rope visuals. SetAmmoType must run first, because it picks which of the two
 * visual children becomes visualBehaviour, which ConnectTo and DisconnectFrom use for rope
 * parenting, shaking and fading. ConnectTo builds a group of joints for each position and keeps it
 * in a map keyed by that position, and DisconnectFrom destroys that group and detaches the rope.
 * The three Set...Simulated methods switch the house body between being outside physics, a fixed
 * collider and a dynamic body pulled by its joints.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay {
    
    public class PigeonHouseBehaviour : DataBehaviour<PigeonHouseData>, ICullableBehaviour {
        public PigeonHouseVisualBehaviour shellVisualBehaviour;

        public PigeonHouseVisualBehaviour hingeVisualBehaviour;

        /// <summary>
        /// Null until SetAmmoType runs; it is not serialized, so it is chosen at runtime from the
        /// two fields above.
        /// </summary>
        [NonSerialized] public PigeonHouseVisualBehaviour visualBehaviour;

        public Rigidbody2D houseRigidbody;

        public Transform topLeftAnchor;

        public Transform topRightAnchor;

        public Transform bottomLeftAnchor;

        public Transform bottomRightAnchor;

        public Transform bottomAnchor;

        public Collider2D houseCollider;

        public Transform characterAnchor;

        /// <summary>
        /// Joints owned by each connected position. A second ConnectTo for the same key throws from
        /// Dictionary.Add.
        /// </summary>
        private readonly Dictionary<PigeonHouseBubblePosition, List<DistanceJoint2D>> _positionToJoints = new Dictionary<PigeonHouseBubblePosition, List<DistanceJoint2D>>();

        public void SetAmmoType(PigeonHouseAmmo ammo) {
            // Both visuals are hidden first so exactly one is active afterwards; any ammo other
            // than Shell selects the hinge visual.
            shellVisualBehaviour.gameObject.SetActive(false);
            hingeVisualBehaviour.gameObject.SetActive(false);
            this.visualBehaviour = ((ammo != PigeonHouseAmmo.Shell) ? this.hingeVisualBehaviour : this.shellVisualBehaviour);
            this.visualBehaviour.gameObject.SetActive(true);
        }

        public void ConnectTo(PigeonHouseBubblePosition position, GridNodeBehaviour bubble) {
            List<DistanceJoint2D> joints = new List<DistanceJoint2D>();
            // Only Bottom counts here, so Bottom spreads its extra points along x and every other
            // position spreads them along y.
            bool isOnSide = IsOnSideOfHouse(position);
            Vector3 negativeBubbleOffset = new Vector3(isOnSide ? (-0.2f) : 0f, isOnSide ? 0f : (-0.2f));
            Vector3 positiveBubbleOffset = new Vector3(isOnSide ? 0.2f : 0f, isOnSide ? 0f : 0.2f);
            Vector3 negativeHouseOffset = new Vector3(isOnSide ? (-0.8f) : 0f, isOnSide ? 0f : (-0.8f));
            Vector3 positiveHouseOffset = new Vector3(isOnSide ? 0.8f : 0f, isOnSide ? 0f : 0.8f);
            Transform anchor = GetAnchor(position);
            // Example: a Bottom anchor at (3,1) gives house points (3,1), (2.2,1) and (3.8,1), and
            // the bubble side uses offsets of 0 and ±0.2 along the same axis.
            Vector3 negativeHousePoint = anchor.position + negativeHouseOffset;
            Vector3 positiveHousePoint = anchor.position + positiveHouseOffset;
            Vector3[] housePoints = new Vector3[3]
            {
            anchor.position,
            negativeHousePoint,
            positiveHousePoint
            };

            Vector3[] bubbleOffsets = new Vector3[3]
            {
            Vector3.zero,
            negativeBubbleOffset,
            positiveBubbleOffset
            };

            // Every house point is paired with every bubble offset, giving nine joints per
            // connection.
            for (int i = 0; i < housePoints.Length; i++) {
                Vector3 housePoint = housePoints[i];
                int j = 0;
                while (j < bubbleOffsets.Length)
                {
                    Vector3 bubbleOffset = bubbleOffsets[j];
                    DistanceJoint2D distanceJoint = houseRigidbody.gameObject.AddComponent<DistanceJoint2D>();
                    joints.Add(distanceJoint);
                    // The anchor is stored in the house body's local space, while connectedAnchor
                    // is an offset in the bubble body's local space.
                    distanceJoint.anchor = houseRigidbody.transform.InverseTransformPoint(housePoint);
                    distanceJoint.connectedAnchor = bubbleOffset;
                    // Rest length is the current gap between the house point and the offset bubble
                    // point, so the joints start unstretched. Example: house point at (0,0),
                    // bubble at (0,2), offset (0,0.2) gives (0,-2)-(0,0.2), length 2.2.
                    distanceJoint.distance = (housePoint - bubble.transform.position - bubbleOffset).magnitude;

                    j++;
				}
			}
            // Bodies are connected only after all nine joints have their anchors and distances
            // set. Setting maxDistanceOnly to false makes each joint hold its length in both
            // directions, and enableCollision lets the house and the bubble still collide.
            foreach (DistanceJoint2D joint in joints)
            {
                joint.enabled = true;
                joint.enableCollision = true;
                joint.connectedBody = bubble.rigidbody2DHere;
                joint.maxDistanceOnly = false;
            }
            _positionToJoints.Add(position, joints);
            visualBehaviour.SetRopeVisible(position, true);
            // The rope follows the bubble while it is connected, and DisconnectFrom parents it
            // back to the house.
            visualBehaviour.ParentRopeTo(position, bubble.transform);
        }

        public void DisconnectFrom(PigeonHouseBubblePosition position) {
            // The position must have been connected before, or the dictionary indexer throws.
            foreach (DistanceJoint2D item in _positionToJoints[position]) {
                UnityEngine.Object.Destroy(item);
            }

            // The sound variation index and the two float arguments are randomised on each call.
            AudioEngine.Instance.PlaySFX(Sounds.Gameplay.PIGEON_HOUSE_DESTROY_SUPPORT, false, UnityEngine.Random.Range(0, Sounds.Gameplay.PIGEON_HOUSE_DESTROY_SUPPORT_VARIATIONS), UnityEngine.Random.Range(0.7f, 1f), UnityEngine.Random.Range(0.7f, 1f), false);
            AudioEngine.Instance.PlaySFX(Sounds.Gameplay.PIGEON_DISAPPOINTED, false, UnityEngine.Random.Range(0, Sounds.Gameplay.PIGEON_DISAPPOINTED_VARIATIONS), UnityEngine.Random.Range(0.95f, 1.05f), 1f, false);
            visualBehaviour.ParentRopeTo(position, base.transform);
            visualBehaviour.PlayShake();
            visualBehaviour.PlayFadeOutRope(position);
        }

        private static bool IsOnSideOfHouse(PigeonHouseBubblePosition position) {
            return position == PigeonHouseBubblePosition.Bottom;
        }

        private Transform GetAnchor(PigeonHouseBubblePosition position) {
            switch (position)
            {
                case PigeonHouseBubblePosition.TopLeft:
                    return topLeftAnchor;
                case PigeonHouseBubblePosition.TopRight:
                    return topRightAnchor;
                case PigeonHouseBubblePosition.BottomLeft:
                    return bottomLeftAnchor;
                case PigeonHouseBubblePosition.BottomRight:
                    return bottomRightAnchor;
                case PigeonHouseBubblePosition.Bottom:
                    return bottomAnchor;
                default:
                    // Positions that are not listed fall back to the top-left anchor.
                    return topLeftAnchor;
            }

        }

        /// <summary>
        /// Takes the house out of physics (not simulated, Static) until it is simulated again.
        /// </summary>
        public void SetNotSimulated() {
            houseRigidbody.simulated = false;
            houseRigidbody.bodyType = RigidbodyType2D.Static;
        }

        /// <summary>
        /// Simulated but Static: the body takes part in collisions but does not move under forces
        /// or joints.
        /// </summary>
        public void SetStaticSimulated() {
            houseRigidbody.simulated = true;
            houseRigidbody.bodyType = RigidbodyType2D.Static;
        }

        /// <summary>
        /// Dynamic: the house now moves under gravity and is pulled by its distance joints.
        /// </summary>
        public void SetFullSimulated() {
            houseRigidbody.simulated = true;
            houseRigidbody.bodyType = RigidbodyType2D.Dynamic;
        }
    }
    
}
