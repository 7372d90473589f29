namespace FullInspector {
    /// <summary>
    /// Provides the order in which an inspector attribute is processed.
    /// </summary>
    public interface IInspectorAttributeOrder {
        /// <summary>
        /// The sort order of the attribute.
        /// </summary>
        double Order { get; }
    }
}
