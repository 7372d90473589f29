namespace FullInspector {
    /// <summary>
    /// Stores and retrieves Unity object references during serialization.
    /// </summary>
    public interface ISerializationOperator {
        /// <summary>
        /// Returns the object reference stored under the given id.
        /// </summary>
        UnityEngine.Object RetrieveObjectReference(int storageId);

        /// <summary>
        /// Stores the object reference and returns its id.
        /// </summary>
        int StoreObjectReference(UnityEngine.Object obj);
    }
}
