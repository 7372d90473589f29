namespace FullInspector {
    /// <summary>
    /// Processes a settings value specifically for auto-generation purposes.
    /// </summary>
    public interface fiSettingsProcessor {
        /// <summary>
        /// Process the settings instance in order to automatically modify
        /// the other settings into the desired option.
        /// </summary>
        void Process();
    }
}
