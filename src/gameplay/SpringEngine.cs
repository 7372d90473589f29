/*
 * Supplies spring settings to the generic segmented connection engine. It gives a distance ratio
 * from the config type, a strand count from the strength, and pooled spring behaviours. It also
 * creates anchors under grid node objects and deactivates them when they are removed.
 */
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class SpringEngine : SegmentedConnectionEngine
        <SpringBehaviour, SpringConfig, SpringData>, ISpringEngine
    {
        public SpringPool springPool;
        protected override BehaviourPool<SpringBehaviour> pool => springPool;

        public SegmentedConnectionAnchorBehaviour anchorPrefab;

        /// <summary>
        /// These are the distance ratios for each spring type. A type not matched in
        /// GetDistanceRatio falls back to EQUILIBRIUM_RATIO.
        /// </summary>
        public const float FULL_CONTRACTION_RATIO = .01f;
        public const float PARTIAL_CONTRACTION_RATIO = .50f;
        public const float EQUILIBRIUM_RATIO = 1.0f;

        /// <summary>
        /// Stronger springs get more strands, for example Strong gives 7. Any strength not listed
        /// falls back to a single strand.
        /// </summary>
        public const int WEAK_STRAND_COUNT = 1;
        public const int MEDIUM_STRAND_COUNT = 4;
        public const int STRONG_STRAND_COUNT = 7;
        public const int EXTRA_STRONG_STRAND_COUNT = 12;
        public const int MAXIME_STRENGTH_STRAND_COUNT = 18;

        protected override float GetDistanceRatio(SpringConfig config)
        {
            switch (config.type)
            {
                case SpringConfig.Type.FullContraction:
                    return FULL_CONTRACTION_RATIO;
                case SpringConfig.Type.PartialContaction:
                    return PARTIAL_CONTRACTION_RATIO;
                case SpringConfig.Type.Equilibrium:
                    return EQUILIBRIUM_RATIO;
            }
            return EQUILIBRIUM_RATIO;
        }

        protected override int GetStrandCount(SpringConfig config)
        {
            return GetSpringStrandCount(config.strength);
        }

        /// <summary>
        /// Because this is static, the strand count for a strength can be looked up without an
        /// engine instance.
        /// </summary>
        public static int GetSpringStrandCount(SpringConfig.Strength str)
        {
            switch (str)
            {
                case SpringConfig.Strength.Weak:
                    return WEAK_STRAND_COUNT;
                case SpringConfig.Strength.Medium:
                    return MEDIUM_STRAND_COUNT;
                case SpringConfig.Strength.Strong:
                    return STRONG_STRAND_COUNT;
                case SpringConfig.Strength.ExtraStrong:
                    return EXTRA_STRONG_STRAND_COUNT;
                case SpringConfig.Strength.Maxime:
                    return MAXIME_STRENGTH_STRAND_COUNT;
                default:
                    return WEAK_STRAND_COUNT;
            }
        }

        protected override void CreateAnchor(SegmentedConnectionAnchorData anchorData)
        {
            var parentGridBehaviour = GetBehaviourFromData<GridNodeBehaviour>(anchorData.gridNode);
            // The anchor is parented to its grid node's object before it is attached to its data.
            var anchorBehaviour = GameObjectHelper.Instantiate(anchorPrefab, parentGridBehaviour.transform, false);
            AttachBehaviourToData(anchorData, anchorBehaviour);
        }

        protected override void RemoveAnchor(SegmentedConnectionAnchorData anchorData)
        {
            // Detaching returns the anchor behaviour, whose object is then deactivated rather than
            // destroyed.
            DetachDataBehaviour<SegmentedConnectionAnchorData, SegmentedConnectionAnchorBehaviour>(anchorData).
                DeactivateGameObject();
        }
    }
}
