using System;
using FullInspector.Internal;

namespace FullInspector {
    /// <summary>
    /// Contains information defining a persistent metadata object. Persistent metadata is serialized
    /// and should be used when you need to store non-inspected metadata for a single behavior or global
    /// editor state.
    /// </summary>
    public interface fiIPersistentMetadataProvider {
        /// <summary>
        /// Called immediately after the value has been restored.
        /// </summary>
        /// <param name="target">The object that the state is being restored for.</param>
        void RestoreData(UnityEngine.Object target);

        /// <summary>
        /// Resets the metadata provider back to its original state.
        /// </summary>
        void Reset(UnityEngine.Object target);

        /// <summary>
        /// The type of persistent metadata that this provider handles.
        /// </summary>
        Type MetadataType { get; }
    }
}
