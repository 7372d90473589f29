/*
 * Holds a Rigidbody2D at a fixed speed. The first FixedUpdate after enabling or Invalidate samples
 * the current speed, and every later step rescales the velocity to it, so collisions change
 * direction but not speed.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
    public class MaintainSpeedBehaviour : MonoBehaviour
    {
        public Rigidbody2D rigidBody;
        private float speed = 0;
        private bool isValueInvalid = true;
        public void Stop()
        {
            // Zeroing the velocity before invalidating makes the next sample 0, so the body stays
            // at rest.
            rigidBody.velocity = Vector2.zero;
            Invalidate();
        }

        public void Invalidate()
        {
            isValueInvalid = true;
        }

        void OnEnable()
        {
            isValueInvalid = true;
        }

        void FixedUpdate()
        {
            if (isValueInvalid)
            {
                speed = rigidBody.velocity.magnitude;
                isValueInvalid = false;
            }

            rigidBody.velocity = rigidBody.velocity.normalized * speed;
        }
    }
}
