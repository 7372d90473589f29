namespace FullInspector.Internal {
    /// <summary>
    /// Storage for graph metadata that gets an extra restore step.
    /// </summary>
    public interface fiIGraphMetadataStorage {
        /// <summary>
        /// Restores the persistent metadata storage for the given target.
        /// </summary>
        void RestoreData(UnityEngine.Object target);
    }
}
