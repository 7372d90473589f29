/*
 * Build-time record for one anchor that pairs its runtime data with its config id, position and
 * referenceId, plus the set of anchors linked to it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.gameplay
{
    public class SlidingHingeAnchorCreationData
    {
        public readonly SlidingHingeAnchorData slidingHingeAnchorData;
        public readonly int id;
        public readonly Vector3 position;
        public readonly int referenceId;
        
        /// <summary>
        /// A set, so a link recorded from both ends is kept once; BuildSlidingHingeAnchorsCommand
        /// fills it and walks it to group anchors.
        /// </summary>
        public HashSet<SlidingHingeAnchorCreationData> anchorNeighbours = new HashSet<SlidingHingeAnchorCreationData>();

        public SlidingHingeAnchorCreationData(SlidingHingeAnchorData slidingHingeAnchorData, int id, Vector3 position, int referenceId)
        {
            this.slidingHingeAnchorData = slidingHingeAnchorData;
            this.id = id;
            this.position = position;
            this.referenceId = referenceId;
        }
    }
}
