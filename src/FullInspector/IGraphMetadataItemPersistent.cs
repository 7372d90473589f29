namespace FullInspector {
    /// <summary>
    /// A graph metadata item that can decide whether it gets persisted.
    /// </summary>
    public interface IGraphMetadataItemPersistent {
        /// <summary>
        /// Should this metadata item be serialized?
        /// </summary>
        bool ShouldSerialize();
    }
}
