/*
 * Pairs a sprite with its shadow renderer and can move the shadow directly below the sprite,
 * offset by their current distance.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
    public class SpriteShadowPair : MonoBehaviour
    {
        public SpriteRenderer sprite;
        public SpriteRenderer shadow;

        public void AdjustShadow()
        {
            Vector3 diff = sprite.transform.position - shadow.transform.position;
            // Adding diff puts the shadow on the sprite, then it moves down by the original
            // distance. For example, with the sprite at (0,0) and the shadow at (0.3,-0.4), the
            // distance is 0.5, so the shadow ends at (0,-0.5).
            shadow.transform.position += diff + Vector3.down * diff.magnitude;
        }
    }
}
