// Stand-in for UnityEngine.Collision2D and UnityEngine.ContactPoint2D (Unity engine): contact data passed to OnCollision*2D.
namespace UnityEngine
{
    public struct ContactPoint2D
    {
        internal ContactPoint2D(Vector2 point, Vector2 normal, float separation, Collider2D collider, Collider2D otherCollider, Vector2 relativeVelocity)
        {
            this.point = point;
            this.normal = normal;
            this.separation = separation;
            this.collider = collider;
            this.otherCollider = otherCollider;
            this.relativeVelocity = relativeVelocity;
        }

        public Vector2 point { get; private set; }
        /// <summary>Points from the other collider towards this one.</summary>
        public Vector2 normal { get; private set; }
        public float separation { get; private set; }
        public Collider2D collider { get; private set; }
        public Collider2D otherCollider { get; private set; }
        public Vector2 relativeVelocity { get; private set; }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Rigidbody2D otherRigidbody { get { return otherCollider != null ? otherCollider.attachedRigidbody : null; } }
        /// <summary>
        /// Always true in this stub, whereas Unity reports here whether the collision response for
        /// this contact is enabled.
        /// </summary>
        public bool enabled { get { return true; } }
    }

    public class Collision2D
    {
        readonly ContactPoint2D[] _contacts;

        internal Collision2D(Collider2D collider, Collider2D otherCollider, Vector2 relativeVelocity, ContactPoint2D[] contacts)
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
            this.relativeVelocity = relativeVelocity;
            _contacts = contacts;
        }

        /// <summary>The incoming collider (the other object).</summary>
        public Collider2D collider { get; private set; }
        /// <summary>This object's collider.</summary>
        public Collider2D otherCollider { get; private set; }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Rigidbody2D otherRigidbody { get { return otherCollider != null ? otherCollider.attachedRigidbody : null; } }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Vector2 relativeVelocity { get; private set; }
        /// <summary>
        /// Always true in this stub, whereas Unity reports here whether the collision response is
        /// enabled.
        /// </summary>
        public bool enabled { get { return true; } }
        public ContactPoint2D[] contacts { get { return (ContactPoint2D[])_contacts.Clone(); } }
        public int contactCount { get { return _contacts.Length; } }

        public ContactPoint2D GetContact(int index)
        {
            return _contacts[index];
        }

        public int GetContacts(ContactPoint2D[] contacts)
        {
            int n = System.Math.Min(contacts.Length, _contacts.Length);
            for (int i = 0; i < n; i++) contacts[i] = _contacts[i];
            return n;
        }
    }
}
