using FullInspector.Internal;
using FullInspector.LayoutToolkit;
using UnityEngine;

namespace FullInspector {
    /// <summary>
    /// Any control that requires that the label context (<see cref="tkContextLabel"/>) should define this interface.
    /// </summary>
    public interface tkContextLabelRequest {
        /// <summary>
        /// The label associated with this member.
        /// </summary>
        GUIContent Label { get; set; }
    }
}
