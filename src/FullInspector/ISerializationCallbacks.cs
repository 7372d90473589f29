namespace FullInspector {
    /// <summary>
    /// Callbacks invoked around serialization and deserialization.
    /// </summary>
    public interface ISerializationCallbacks {
        /// <summary>
        /// Each Before call pairs with its matching After call around one pass.
        /// </summary>
        void OnBeforeSerialize();
        void OnAfterSerialize();
        void OnBeforeDeserialize();
        void OnAfterDeserialize();
    }
}
