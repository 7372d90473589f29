namespace FullInspector.Internal {
    /// <summary>
    /// Proxies a value, which is useful when you want to monitor changes of and serialize a value
    /// in the editor but provide some level of indirection at runtime. For instance, you may want
    /// to serialize a private variable for use in the editor but also have better security -- you
    /// may write a IValueProxy that hides the variable (to unity, it will look like the variable is
    /// still serialized with in the inspector, but you are controlling access to it).
    ///
    /// A key fact about the way in which value proxies are used by Full Inspector, is that they are
    /// perform reference hiding on your value, they do not serialize it. So, for instance, if you have
    /// a proxy that references a Vector, the Vector will be serialized normally and everything will
    /// work fine. In contrast, if you have a proxy that references a Texture, you will find that the
    /// Texture is not properly restored -- because it is an Object, it cannot be serialized by Full
    /// Inspector (it needs to be serialized by Unity, and Unity cannot serialize it with the reference
    /// hidden).
    ///
    /// An IValueProxy has three goals:
    ///  - Access the underlying value (Value)
    ///  - Save the current state into the underlying value (SaveState)
    ///  - Restore the underlying value into the proxy (LoadState)
    /// </summary>
    public interface fiIValueProxyAPI {
        /// <summary>
        /// The underlying value that has been wrapped by this IValueProxy. The contract with
        /// Value is that if you save/restore, it will always reflect the "current" state.
        /// </summary>
        object Value { get; set; }

        /// <summary>
        /// Temporarily replaces the underlying value that is used for serialization with
        /// the current value. If that Value cannot be directly be serialized/isn't a trivial
        /// type (like a primitive or standard c#/Unity type) , then this should create an
        /// intermediate object that can be safely serialized. For instance, for a custom
        /// Script object proxy, we serialize the ID of the underlying script.
        ///
        /// This function should also be generic in the sense that you can call SaveState/LoadState
        /// multiple times without error. Each time it should pick up were it left off, and nothing
        /// should be broken.
        ///
        /// This method assumes that OnBeforeSerialize has already been called. Implementations
        /// should additionally assert this somehow.
        /// </summary>
        void SaveState();

        /// <summary>
        /// Restores the underlying value; this is the opposite of SaveState and it should
        /// directly restore whatever SaveState did.
        ///
        /// Similar to SaveState, this is a generic function that can be called multiple times
        /// without issue.
        ///
        /// This method assumes that OnAfterDeserialize has not been called yet. Implementations
        /// should additionally assert this somehow.
        /// </summary>
        void LoadState();
    }
}
