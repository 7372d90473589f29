/*
 * Declares a read-only, enumerable collection of Resource values that can be checked against a
 * price. It reports whether the price is covered, which resources are missing, the amounts per
 * type, and which types are present.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace fenlevio
{
    public interface IResourceCollectionReadonly : IEnumerable<Resource>
    {
        bool ContainsResourceCollection(IResourceCollectionReadonly price);
        IResourceCollectionReadonly GetMissingResources(IResourceCollectionReadonly price);
        ReadOnlyCollection<Resource.Type> GetTypeList();
        int GetAmountOfType(Resource.Type resourceType);
        bool HasResourceOfType(Resource.Type resourceType);
        bool HasAnyResources();
        /// <summary>
        /// This takes another IResourceCollectionReadonly, so it is an overload next to
        /// object.Equals and not an override of it.
        /// </summary>
        bool Equals(IResourceCollectionReadonly other);
    }
}
