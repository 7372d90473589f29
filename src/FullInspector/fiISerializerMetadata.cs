using System;

namespace FullInspector {
    /// <summary>
    /// Used to log some meta information related to serializers.
    /// </summary>
    public interface fiISerializerMetadata {
        /// <summary>
        /// Unique ID associated with the serializer. Serializers should be interchangeable when
        /// they have the same ID.
        /// </summary>
        Guid SerializerGuid { get; }

        /// <summary>
        /// The type of the serializer.
        /// </summary>
        Type SerializerType { get; }

        /// <summary>
        /// The types of annotations that are considered opt-in.
        /// </summary>
        Type[] SerializationOptInAnnotationTypes { get; }

        /// <summary>
        /// The types of annotations that are considered opt-out.
        /// </summary>
        Type[] SerializationOptOutAnnotationTypes { get; }
    }
}
