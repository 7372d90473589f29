using FullInspector.LayoutToolkit;

namespace FullInspector {
    /// <summary>
    /// Implemented by controls that have custom editors.
    /// </summary>
    public interface tkCustomEditor {
        /// <summary>
        /// Constructs the editor for the control.
        /// </summary>
        tkControlEditor GetEditor();
    }
}
