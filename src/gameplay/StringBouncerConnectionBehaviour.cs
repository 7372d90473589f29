/*
 * Stretches a connection between two bouncer pins and sizes its capsule collider to the stretched
 * length.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class StringBouncerConnectionBehaviour : DataBehaviour<StringBouncerConnectionData>
    {
        public CapsuleCollider2D capsuleCollider;
        public SpriteRenderer spriteRenderer;

        /// <summary>
        /// This is the connection's length at a y scale of 1; the actual scale is the distance
        /// between the pins divided by this value.
        /// </summary>
        private const float UNSCALED_CONNECTION_LENGTH = 16f / 31f;

        public void Connect(StringBouncerBehaviour bouncer1, StringBouncerBehaviour bouncer2)
        {
            Vector3 direction = bouncer2.transform.position - bouncer1.transform.position;
            // Worked example: 16/31 is about 0.516, so pins 1.032 apart give a lengthScale of 2.
            float lengthScale = direction.magnitude / UNSCALED_CONNECTION_LENGTH;
                
            // The connection is parented to the first pin at zero offset with its up axis aimed at
            // the second pin, so local y from 0 to the unscaled length spans the gap between the
            // pins.
            transform.SetParent(bouncer1.transform);
            transform.localPosition = Vector3.zero;
            transform.up = direction;
            transform.localScale = new Vector3(1f, lengthScale, 1f);

            float collisionWidth = capsuleCollider.size.x;
            // The extra width divided by lengthScale is in local units, so after y scaling it adds
            // exactly one collider width to the world length, a half-width cap at each end.
            float colLen = UNSCALED_CONNECTION_LENGTH + collisionWidth / lengthScale;
            capsuleCollider.size = new Vector2(collisionWidth, colLen);
            capsuleCollider.offset = new Vector2(0f, 0.5f * UNSCALED_CONNECTION_LENGTH);
        }
    }
}
