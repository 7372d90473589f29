namespace FullInspector.LayoutToolkit {
    /// <summary>
    /// How the control is to be expanded.
    /// </summary>
    public enum fiExpandMode {
        /// <summary>
        /// The control should expand to take up all unoccupied space.
        /// </summary>
        Expand,

        /// <summary>
        /// The control should be the fixed size, and all other controls should share the remaining space.
        /// </summary>
        Fixed
    }
}
