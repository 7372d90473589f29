using System;

namespace FullSerializer {
    /// <summary>
    /// The type of data stored in an fsData instance.
    /// </summary>
    public enum fsDataType {
        /// <summary>
        /// Numbers are stored as either Double or Int64.
        /// </summary>
        Array, Object, Double, Int64, Boolean, String, Null
    }
}
