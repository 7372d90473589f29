namespace FullInspector {
    /// <summary>
    /// A graph metadata item that holds per-child metadata.
    /// </summary>
    public struct fiGraphMetadataChild {
        /// <summary>
        /// The metadata associated with the child.
        /// </summary>
        public fiGraphMetadata Metadata;
    }
}
