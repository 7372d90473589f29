/*
 * View of one string bouncer pin; the engine plays a removal animation on its sprite renderer when
 * the pin is destroyed.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class StringBouncerBehaviour : DataBehaviour<StringBouncerData>
    {
        public SpriteRenderer spriteRenderer;
    }
}
