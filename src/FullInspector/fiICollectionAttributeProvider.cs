using System.Collections.Generic;

namespace FullInspector {
    /// <summary>
    /// Provides attributes for the items of a collection.
    /// </summary>
    public interface fiICollectionAttributeProvider {
        /// <summary>
        /// The attributes returned here apply to each item, not to the collection itself.
        /// </summary>
        IEnumerable<object> GetAttributes();
    }
}
