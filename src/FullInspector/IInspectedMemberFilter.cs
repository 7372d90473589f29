namespace FullInspector {
    /// <summary>
    /// Allows for filtering which methods and properties will be considered by the inspector.
    /// </summary>
    public interface IInspectedMemberFilter {
        /// <summary>
        /// Determines if the property should be considered for serialization/inspection.
        /// </summary>
        /// <param name="property">The property to test.</param>
        bool IsInterested(InspectedProperty property);

        /// <summary>
        /// Determines if the method should be considered for inspection.
        /// </summary>
        /// <param name="method">The method to test.</param>
        bool IsInterested(InspectedMethod method);
    }
}
