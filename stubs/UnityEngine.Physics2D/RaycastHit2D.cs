// Stand-in for UnityEngine.RaycastHit2D (Unity engine): the result of a 2D cast.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        Collider2D _collider;

        internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance, float fraction, Vector2 centroid)
        {
            _collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
            this.fraction = fraction;
            this.centroid = centroid;
        }

        public Collider2D collider { get { return _collider; } }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        /// <summary>For a circle cast: the circle's centre where it touches.</summary>
        public Vector2 centroid { get; set; }
        public Rigidbody2D rigidbody { get { return _collider != null ? _collider.attachedRigidbody : null; } }
        public Transform transform { get { return _collider != null ? _collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit._collider != null;
        }
    }
}
