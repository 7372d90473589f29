/*
 * Rope flavour of a segmented connection: plugs a fixed 0.8 segment length, one distance joint per
 * link, and drawing through a physics rope description and a mesh renderer into the shared base
 * behaviour.
 */
namespace fenlevio.gameplay {
    using UnityEngine;

    public class RopeBehaviour : SegmentedConnectionBehaviour<RopeBehaviour, RopeData> {
        public PhysicsRopeDescription physicsRopeDescription;

        public RopeMeshRenderer ropeMeshRenderer;

        public const float SEGMENT_LENGTH = 0.8f;

        protected override float SegmentLength {
            get { return SEGMENT_LENGTH; }
        }

        protected override Joint2D SetupJoint(Rigidbody2D element, Rigidbody2D connected, float lengthRatio) {
            var joint = element.gameObject.AddComponent<DistanceJoint2D>();

            joint.anchor = Vector2.zero;
            joint.connectedBody = connected;
            // maxDistanceOnly lets linked bodies move closer but not farther apart than the
            // auto-computed distance, which gives the rope slack.
            joint.maxDistanceOnly = true;
            joint.AutoAdjustDistance();

            return joint;
        }

        protected override void SetUpGraphics() {
            // Only the first strand's links drive the drawn points; RopesEngine builds ropes with
            // one strand.
            physicsRopeDescription.SetPointRigidBodies(strands[0].links);
        }

        /// <summary>
        /// Strands are destroyed first, then the collapse coroutine is returned for the caller to
        /// wait on.
        /// </summary>
        public override Coroutine PlayDisconnectAnimation() {
            DestroyStrands();
            return ropeMeshRenderer.CreateCollapseCoroutine();
        }

        protected override void RefreshPoints() {
            physicsRopeDescription.UpdatePointsFromRigidBodies();
        }

        protected override void Redraw() {
            ropeMeshRenderer.UpdateMesh();
        }
    }
}
