/*
 * Holds a starting Y position together with a node in a linked list of T.
 */
namespace fenlevio.gameplay
{
    using System.Collections.Generic;

    public struct PhysicsCullingInfo<T>
    {
        public float                 initialYPos;
        public LinkedListNode<T>     cullingListNode;

    }
}
