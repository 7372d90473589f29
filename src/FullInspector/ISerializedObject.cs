using System.Collections.Generic;
using FullInspector.Internal;

namespace FullInspector {
    /// <summary>
    /// Contains write and read access so the physical memory of the serializer can be accessed.
    /// </summary>
    public interface ISerializedObject {
        /// <summary>
        /// The serialized object references managed by the serialized object.
        /// </summary>
        List<UnityEngine.Object> SerializedObjectReferences { get; set; }

        /// <summary>
        /// The saved state will be stored in this key, the value is stored in the same index in the value array.
        /// </summary>
        List<string> SerializedStateKeys { get; set; }

        /// <summary>
        /// The saved state will be stored in this array, the key is stored in the same index in the key array.
        /// </summary>
        List<string> SerializedStateValues { get; set; }

        /// <summary>
        /// Jumps into serializing state references.
        /// </summary>
        void SaveState();

        /// <summary>
        /// Jumps into state deserialization from the serialized object references.
        /// </summary>
        void RestoreState();

        /// <summary>
        /// True if the serialized state has been restored (into the resolved state) or false otherwise.
        /// </summary>
        bool IsRestored { get; set; }
    }
}
