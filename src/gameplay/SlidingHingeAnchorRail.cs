/*
 * Rail piece whose sprite the anchor fall effect fades out.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
    public class SlidingHingeAnchorRail : MonoBehaviour
    {
        public SpriteRenderer spriteRenderer;
    }
}
