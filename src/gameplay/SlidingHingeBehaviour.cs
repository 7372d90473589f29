/*
 * Moves a hinge along a graph of anchor points by re-aiming a SliderJoint2D between the last
 * anchor reached and the next one. SetStartingSlidingHingeAnchor seeds the pair with the neighbour
 * closest to straight down. Each Update, while the carried body is dynamic, a hinge sitting on
 * either anchor picks the neighbour that best matches its velocity bent toward down.
 * UpdateSlidingSettings then rewrites the joint's range and anchors. A separate HingeJoint2D,
 * added and removed on demand, ties the hinge to the body it carries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.gameplay {
    public class SlidingHingeBehaviour : BaseHingeBehaviour {
        public SliderJoint2D   sliderJoint;
        public SpriteRenderer  spriteRenderer;
        public Rigidbody2D     rigidBody2d;
        public Rigidbody2D     connectedGoldenKeyRigidBody;
        Rigidbody2D            _connectedRigidbody2D;
        SlidingHingeAnchorBehaviour _lastSlidingHingeAnchor;
        SlidingHingeAnchorBehaviour _nextSlidingHingeAnchor;
        HingeJoint2D           _hingeJoint;

        /// <summary>
        /// Only one hinge joint may exist at a time. Disconnect clears the field so that connecting
        /// again is allowed.
        /// </summary>
        public override void ConnectRigidbody2D(Rigidbody2D rigidbody2D) {
            if (_hingeJoint != null) {
                throw new UnityException("Trying to connect a hinge twice");
            }

            _connectedRigidbody2D = rigidbody2D;
            Rigidbody2D attributeToConnect = _connectedRigidbody2D;
            _hingeJoint = gameObject.AddComponent<HingeJoint2D>();
            _hingeJoint.connectedBody = attributeToConnect;
        }

        public override void Disconnect() {
            if (_hingeJoint != null) {
                Object.Destroy(_hingeJoint);
                // The field is nulled because Destroy is deferred and ConnectRigidbody2D checks
                // the field, not the component.
                _hingeJoint = null;
            }
        }

        /// <summary>
        /// Update reads the last anchor whenever the connected body is dynamic, so this needs to
        /// run before then.
        /// </summary>
        public void SetStartingSlidingHingeAnchor(SlidingHingeAnchorBehaviour slidingHingeAnchor) {
            _lastSlidingHingeAnchor = slidingHingeAnchor;
            _nextSlidingHingeAnchor = GetSteepestAnchorNeighbour(_lastSlidingHingeAnchor);
            UpdateSlidingSettings();
        }

        void Update() {
            // Unity's bool conversion treats a destroyed body as missing, so simulation is turned
            // off in that case too.
            if (_connectedRigidbody2D && _connectedRigidbody2D.bodyType == RigidbodyType2D.Dynamic) {
                SetSimulated(true);
                CheckSlidingOnAnchor(_lastSlidingHingeAnchor);
                if (_nextSlidingHingeAnchor != null) {
                    CheckSlidingOnAnchor(_nextSlidingHingeAnchor);
                }
            }
            else {
                SetSimulated(false);
            }
        }

        public void CheckSlidingOnAnchor(SlidingHingeAnchorBehaviour slidingAnchor) {
            Vector3 delta               = slidingAnchor.transform.position - transform.position;
            float   sqrDistanceToAnchor = delta.sqrMagnitude;
            // A squared distance under 0.01 means the hinge is within 0.1 units of the anchor.
            if (sqrDistanceToAnchor < 0.01f) {
                Vector2 velocity    = _connectedRigidbody2D.velocity;
                float   angleComp      = Vector2.Angle(velocity, Vector2.down);
                float ping_pong = Mathf.Clamp01(velocity.magnitude / 5.5f);
                // The velocity is turned toward straight down by a share of its angle from down,
                // and that share shrinks as speed grows. For example, velocity (-2.75, 0) has
                // speed 2.75, factor 0.5 and angle 90, so it turns 45 degrees counterclockwise to
                // point down-left.
                float   clampSin    = (1 - ping_pong) * angleComp;
                int     directionSign  = velocity.x < 0 ? 1 : -1;

                Vector3 adjustedVelocity = Quaternion.Euler(0, 0, directionSign * clampSin) * velocity;

                SlidingHingeAnchorBehaviour toSlidingHingeAnchor =
                    GetClosestAnchorNeighbourToDirection(slidingAnchor, adjustedVelocity);

                SetNextSlidingHingeAnchor(slidingAnchor, toSlidingHingeAnchor);
            }
        }

        void SetNextSlidingHingeAnchor(SlidingHingeAnchorBehaviour lastSlidingHingeAnchor,
                                       SlidingHingeAnchorBehaviour nextSlidingHingeAnchor) {
            // The joint is rewritten only when the choice changes, so resting on an anchor does
            // not reset it every frame.
            if (nextSlidingHingeAnchor != _nextSlidingHingeAnchor) {
                _lastSlidingHingeAnchor = lastSlidingHingeAnchor;
                _nextSlidingHingeAnchor = nextSlidingHingeAnchor;
                UpdateSlidingSettings();
            }
        }

        void UpdateSlidingSettings() {
            if (_nextSlidingHingeAnchor == null) {
                return;
            }
            Vector3 lastSlidingAnchor  = _lastSlidingHingeAnchor.transform.position;
            Vector3 nextSlidingAnchor  = _nextSlidingHingeAnchor.transform.position;
            Vector3 slidingDelta       = nextSlidingAnchor - lastSlidingAnchor;
            float   slidingRange       = slidingDelta.magnitude;
            JointTranslationLimits2D limits = sliderJoint.limits;
            // The maximum travel is set to the distance between the last and next anchors.
            limits.max            = slidingRange;
            sliderJoint.limits = limits;
            sliderJoint.anchor = lastSlidingAnchor - transform.position;
            sliderJoint.connectedAnchor = nextSlidingAnchor;
        }

        static SlidingHingeAnchorBehaviour
            GetSteepestAnchorNeighbour(SlidingHingeAnchorBehaviour fromSlidingHingeAnchor) {
            return GetClosestAnchorNeighbourToDirection(fromSlidingHingeAnchor, Vector2.down);
        }

        static SlidingHingeAnchorBehaviour GetClosestAnchorNeighbourToDirection(
            SlidingHingeAnchorBehaviour fromSlidingHingeAnchor, Vector2 toDirection) {
            float                      closestAngle       = float.MaxValue;
            // When there are no neighbours the result is null, and Update then stops checking a
            // next anchor. On a tie, the earlier neighbour in the list is kept.
            SlidingHingeAnchorBehaviour closestNeighbour = null;

            List<SlidingHingeAnchorBehaviour> anchorNeighbors = fromSlidingHingeAnchor.anchorNeighbors;
            for (int i = 0; i < anchorNeighbors.Count; i++) {
                SlidingHingeAnchorBehaviour neighbour = anchorNeighbors[i];
                Vector3                    delta = neighbour.transform.position -
                                                   fromSlidingHingeAnchor.transform.position;
                float angle = Vector2.Angle(toDirection, delta);
                if (angle < closestAngle) {
                    closestNeighbour = neighbour;
                    closestAngle     = angle;
                }
            }

            return closestNeighbour;
        }


        /// <summary>
        /// Both the hinge body and any attached golden key body follow the flag, and each is
        /// written only when its value differs.
        /// </summary>
        void SetSimulated(bool isSimulated) {
            if (rigidBody2d.simulated != isSimulated) {
                rigidBody2d.simulated = isSimulated;
            }

            if (connectedGoldenKeyRigidBody != null && connectedGoldenKeyRigidBody.simulated != isSimulated) {
                connectedGoldenKeyRigidBody.simulated = isSimulated;
            }
        }
    }
}
