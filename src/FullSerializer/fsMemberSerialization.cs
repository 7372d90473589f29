/*
 * Declares three member-serialization modes with fixed values 0, 1 and 2.
 */
namespace FullSerializer {
    public enum fsMemberSerialization {
        OptIn = 0,

        OptOut = 1,

        Default = 2,
    }
}
