using System;

namespace FullInspector.Rotorz.ReorderableList {
    /// <summary>
    /// Configure behavior of a reorderable list.
    /// </summary>
    /// <remarks>
    /// <para>These flags can be combined together such as:</para>
    /// <para><code>ReorderableListFlags flags = ReorderableListFlags.HideAddRemoveButtons | ReorderableListFlags.ShowIndices;</code></para>
    /// </remarks>
    [Flags]
    public enum ReorderableListFlags {
        /// <summary>
        /// Disable reorderable capabilities of list.
        /// </summary>
        DisableReordering = 1 << 0,

        /// <summary>
        /// Hide add button.
        /// </summary>
        HideAddButton = 1 << 1,

        /// <summary>
        /// Hide duplicate and remove buttons.
        /// </summary>
        HideRemoveButtons = 1 << 2,

        /// <summary>
        /// Disable documented and undocumented context menu for adding items to list.
        /// </summary>
        /// <remarks>
        /// <para>By default reorderable lists provide a context menu to display a list of
        /// possible types to add. Specify this flag to prevent such context menu from being
        /// displayed.</para>
        /// </remarks>
        DisableContextMenu = 1 << 3,

        /// <summary>
        /// Disable response to "Duplicate" command.
        /// </summary>
        /// <remarks>
        /// <para>Unity 4.3 introduced the ability to duplicate list elements using control plus
        /// D. By default reorderable lists respond to this command if it is found to be
        /// supported by the current Unity version. Specify this flag to ignore such commands.</para>
        /// </remarks>
        DisableDuplicateCommand = 1 << 4,

        /// <summary>
        /// Disable auto-focus of searchable list when list is focused.
        /// </summary>
        /// <remarks>
        /// <para>By default a searchable list will automatically focus the search field whenever
        /// the control focus shifts to the list. Specify this flag to prevent this behaviour.</para>
        /// </remarks>
        DisableAutoFocus = 1 << 5,

        /// <summary>
        /// Show list item indices on the left hand side (zero-indexed).
        /// </summary>
        ShowIndices = 1 << 6,

        /// <summary>
        /// Disable GUI clipping optimizations.
        /// </summary>
        DisableClipping = 1 << 7
    }
}
