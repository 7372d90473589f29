using System;

namespace FullInspector.Internal {
    /// <summary>
    /// Gives access to the loaded serializer providers.
    /// </summary>
    public interface fiILoadedSerializers {
        /// <summary>
        /// The default serializer provider.
        /// </summary>
        Type DefaultSerializerProvider { get; }

        /// <summary>
        /// All loaded serializer providers.
        /// </summary>
        Type[] AllLoadedSerializerProviders { get; }
    }
}
