using System.Collections.Generic;

namespace FullInspector.Internal {
    /// <summary>
    /// A dictionary whose entries not accessed inside a cull zone can be removed.
    /// </summary>
    public interface ICullableDictionary<TKey, TValue> {
        TValue this[TKey key] { get; set; }
        bool TryGetValue(TKey key, out TValue value);
        /// <summary>
        /// Entries not accessed between BeginCullZone and EndCullZone can be removed when the zone
        /// ends.
        /// </summary>
        void BeginCullZone();
        void EndCullZone();
        IEnumerable<KeyValuePair<TKey, TValue>> Items { get; }
        bool IsEmpty { get; }
    }
}
