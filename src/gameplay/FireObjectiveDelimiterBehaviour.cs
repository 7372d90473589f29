/*
 * Toggles a delimiter between a closed state, where it is visible and collidable, and an open
 * state, where its sprite and collider are both disabled.
 */
using UnityEngine;

using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class FireObjectiveDelimiterBehaviour : DataBehaviour<FireObjectiveDelimiterData>
    {
        public SpriteRenderer sprite;
        public Collider2D thisCollider;

        public void SetIsOpen(bool isOpen)
        {
            sprite.enabled = !isOpen;
            thisCollider.enabled = !isOpen;
        }
    }
}
