namespace FullInspector {
    /// <summary>
    /// The type of comment to display.
    /// </summary>
    public enum CommentType {
        /// <summary>
        /// None is the first value, so it is the default for an unset field.
        /// </summary>
        None,
        Info,
        Warning,
        Error
    }
}
