// Stand-in for UnityEngine.PhysicsMaterial2D (Unity engine): friction and bounciness handed to the fixtures.
namespace UnityEngine
{
    public sealed class PhysicsMaterial2D : Object
    {
        public PhysicsMaterial2D() { friction = 0.4f; }

        public PhysicsMaterial2D(string name) : this() { this.name = name; }

        public float friction { get; set; }
        public float bounciness { get; set; }
    }
}
