/*
 * Configures the segmented connection engine for ropes: pooled rope behaviours, a distance ratio
 * of 1, exactly one strand per rope, and no anchor objects created or removed.
 */
namespace fenlevio.gameplay {
    using config;

    public class RopesEngine : SegmentedConnectionEngine<RopeBehaviour, RopeConfig, RopeData>, IRopesEngine {
        public RopePool ropePool;

        protected override foundation.BehaviourPool<RopeBehaviour> pool {
            get { return ropePool; }
        }

        protected override float GetDistanceRatio(RopeConfig config) {
            return 1.0f;
        }

        protected override int GetStrandCount(RopeConfig config) {
            return 1;
        }

        protected override void CreateAnchor(SegmentedConnectionAnchorData anchorData) {
        }

        protected override void RemoveAnchor(SegmentedConnectionAnchorData anchorData) {
        }
    }
}
