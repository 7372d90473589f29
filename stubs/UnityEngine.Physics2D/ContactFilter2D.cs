// Stand-in for UnityEngine.ContactFilter2D (Unity engine): which colliders a query or contact listing keeps.
namespace UnityEngine
{
    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public bool useDepth;
        public bool useOutsideDepth;
        public bool useNormalAngle;
        public bool useOutsideNormalAngle;
        public LayerMask layerMask;
        public float minDepth;
        public float maxDepth;
        public float minNormalAngle;
        public float maxNormalAngle;

        public bool isFiltering
        {
            get { return !useTriggers || useLayerMask || useDepth || useNormalAngle; }
        }

        /// <summary>
        /// Unlike Unity's NoFilter, this leaves minNormalAngle and maxNormalAngle as they were
        /// instead of resetting them to the full angle range.
        /// </summary>
        public ContactFilter2D NoFilter()
        {
            useTriggers = true;
            useLayerMask = false;
            layerMask = ~0;
            useDepth = false;
            useOutsideDepth = false;
            minDepth = float.NegativeInfinity;
            maxDepth = float.PositiveInfinity;
            useNormalAngle = false;
            useOutsideNormalAngle = false;
            return this;
        }

        public void SetLayerMask(LayerMask layerMask)
        {
            this.layerMask = layerMask;
            useLayerMask = true;
        }

        public void ClearLayerMask()
        {
            useLayerMask = false;
        }

        public void SetDepth(float minDepth, float maxDepth)
        {
            this.minDepth = minDepth;
            this.maxDepth = maxDepth;
            useDepth = true;
        }

        public void ClearDepth()
        {
            useDepth = false;
        }

        public bool IsFilteringTrigger(Collider2D collider)
        {
            return !useTriggers && collider.isTrigger;
        }

        public bool IsFilteringLayerMask(GameObject obj)
        {
            return useLayerMask && (layerMask.value & (1 << obj.layer)) == 0;
        }
    }
}
