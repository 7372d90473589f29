/*
 * Contract for a layout control that measures its height, edits a value inside a rect and takes
 * ids from a shared counter.
 */
using System;
using UnityEngine;

namespace FullInspector {
    /// <summary>
    /// A layout toolkit control.
    /// </summary>
    public interface tkIControl {
        object Edit(Rect rect, object obj, object context, fiGraphMetadata metadata);
        float GetHeight(object obj, object context, fiGraphMetadata metadata);
        void InitializeId(ref int nextId);
        Type ContextType { get; }
    }
}
