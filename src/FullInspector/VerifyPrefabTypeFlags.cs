using FullInspector.Internal;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace FullInspector {
    /// <summary>
    /// Specifies what prefab state(s) the prefab is valid.
    /// </summary>
    [Flags]
    public enum VerifyPrefabTypeFlags {
        /// <summary>
        /// The object does not interact with the prefab system (it has no special metadata).
        /// </summary>
        None = (1 << 0),

        /// <summary>
        /// This is a regular prefab.
        /// </summary>
        Prefab = (1 << 1),

        /// <summary>
        /// This is a model prefab (an FBX prefab).
        /// </summary>
        ModelPrefab = (1 << 2),

        /// <summary>
        /// This object belongs to a prefab instance.
        /// </summary>
        PrefabInstance = (1 << 3),

        /// <summary>
        /// This object belongs to a prefab instance of a model prefab.
        /// </summary>
        ModelPrefabInstance = (1 << 4),

        /// <summary>
        /// This object is an instance of a missing prefab (the application lost track of the prefab).
        /// </summary>
        MissingPrefabInstance = (1 << 5),

        /// <summary>
        /// This object was attempted as an instance of a prefab, but it wasn't valid.
        /// </summary>
        DisconnectedPrefabInstance = (1 << 6),

        /// <summary>
        /// This object was attempted as an instance of a model prefab, but it wasn't valid.
        /// </summary>
        DisconnectedModelPrefabInstance = (1 << 7)
    }
}
