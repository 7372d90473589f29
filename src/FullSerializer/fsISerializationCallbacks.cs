using System;

namespace FullSerializer {
    /// <summary>
    /// A convenient interface that will not pass null objects to the callbacks.
    /// </summary>
    public interface fsISerializationCallbacks {
        void OnBeforeSerialize(Type storageType);
        /// <summary>
        /// The ref fsData lets the callback change the data after it is written or before it is
        /// read.
        /// </summary>
        void OnAfterSerialize(Type storageType, ref fsData data);
        void OnBeforeDeserialize(Type storageType, ref fsData data);
        void OnAfterDeserialize(Type storageType);
    }
}
