/*
 * Keeps a bag of typed resource amounts in one list and offers arithmetic and comparisons over it.
 * AddResource is the write path that AddResourceCollection and SubtractCollection use. It folds an
 * amount into the entry of the same type, so collections built through it hold one entry per type,
 * while the constructors copy a list as given. Lookups go through GetAmountOfType, which reads the
 * first entry of a type. Subtraction can make amounts negative, and the query methods treat zero,
 * negative and absent amounts differently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Text;
using UnityEngine;

namespace fenlevio
{
    [Serializable]
    public class ResourceCollection : IResourceCollectionReadonly
    {
        /// <summary>
        /// Public field, so serialization and outside code can fill it directly and bypass the
        /// per-type merging of AddResource; GetAmountOfType then sees only the first entry of a
        /// repeated type.
        /// </summary>
        public List<Resource> _list = new List<Resource>();

        public ResourceCollection()
        {
        }

        public ResourceCollection(List<Resource> resources)
        {
            // Copies the list, so later changes to the caller's list do not reach this collection;
            // duplicate types are kept as given.
            _list = new List<Resource>(resources);
        }

        public ResourceCollection(IResourceCollectionReadonly other)
        {
            _list = new List<Resource>(other);
        }

        public bool ContainsResourceCollection(IResourceCollectionReadonly other)
        {
            foreach (var resource in other)
            {
                if (!ContainsResource(resource))
                {
                    return false;
                }
            }
            return true;
        }

        public IResourceCollectionReadonly GetMissingResources(IResourceCollectionReadonly other)
        {
            ResourceCollection missingResources = new ResourceCollection();
            foreach (var resource in other)
            {
                int thisAmount = GetAmountOfType(resource.type);
                // Only shortfalls are recorded: with this holding Wood 3 and other asking for Wood
                // 5, the result gets Wood 2. Types where this has enough are left out, so an empty
                // result means other is fully covered.
                if (thisAmount < resource.amount)
                {
                    int missingAmount = resource.amount - thisAmount;
                    missingResources.AddResource(new Resource(resource.type, missingAmount));
                }
            }
            return missingResources;
        }

        public ReadOnlyCollection<Resource.Type> GetTypeList()
        {
            // One type per list entry, in list order, including entries whose amount is zero or
            // negative.
            return _list.ConvertAll<Resource.Type>(resource => resource.type).AsReadOnly();
        }

        public int GetAmountOfType(Resource.Type type)
        {
            // Find returns the first entry of the type, or default(Resource) when none exists;
            // AddResource, GetMissingResources and MergeWithMaximum call this for types that may
            // be absent.
            return _list.Find(r => r.type == type).amount;
        }

        public bool HasResourceOfType(Resource.Type type)
        {
            // Checks only that an entry exists, so a type with amount zero or below still counts.
            for (int i = 0; i < _list.Count; i++)
            {
                var resource = _list[i];
                if (resource.type == type)
                {
                    return true;
                }
            }
            return false;
        }

        public bool HasAnyResources()
        {
            for (int i = 0; i < _list.Count; i++)
            {
                var resource = _list[i];
                // Only positive amounts count: a collection holding just Wood -2 returns false
                // here, and IsEmpty on it also returns false because the amount is not zero.
                if (resource.amount > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public bool Equals(IResourceCollectionReadonly other)
        {
            // Containment uses >= in both directions, so two collections are equal when each
            // covers the other's amounts, which for types present in both means equal amounts.
            return ContainsResourceCollection(other) && other.ContainsResourceCollection(this);
        }

        #region IEnumerable
        public int Count
        {
            get { return _list.Count; }
        }

        public Resource this[int key]
        {
            // Indexes by list position; AddResource removes and re-appends the updated type, so
            // positions shift after each add.
            get { return _list[key]; }
        }

        public IEnumerator<Resource> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        public void AddResource(Resource resource)
        {
            // Reads the old total before removing, then replaces every entry of that type with one
            // summed entry at the end of the list; removing first would lose the old amount.
            // Example: Wood 3 plus Wood 4 leaves a single Wood 7.
            var existingTypeAmount = GetAmountOfType(resource.type);
            _list.RemoveAll(r => r.type == resource.type);
            _list.Add(new Resource(resource.type, resource.amount + existingTypeAmount));
        }

        public void AddResourceCollection(IResourceCollectionReadonly other)
        {
            foreach (var r in other)
            {
                AddResource(r);
            }
        }

        public void SubtractCollection(IResourceCollectionReadonly other)
        {
            foreach (var r in other)
            {
                // Subtraction adds the negated amount, with no floor: Wood 3 minus Wood 5 leaves
                // Wood -2.
                AddResource(new Resource(r.type, -1 * r.amount));
            }
        }

        public bool ContainsResource(Resource resource)
        {
            var currentAmount = GetAmountOfType(resource.type);
            // Example: holding Wood 3, a request for Wood 3 passes and one for Wood 4 fails.
            return currentAmount >= resource.amount;
        }

        public bool IsEmpty()
        {
            // True when every entry is zero; unlike HasAnyResources, a negative amount makes the
            // collection non-empty.
            return _list.FindAll(res => res.amount != 0).Count == 0;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            foreach (Resource r in _list)
            {
                // Each resource is followed by a space, so a non-empty result ends with one.
                sb.Append(r.ToString());
                sb.Append(" ");
            }

            return sb.ToString();
        }

        public ResourceCollection GetNegativeResources()
        {
            ResourceCollection negativeCollection = new ResourceCollection();
            // Walks every type from Resource.GetAllTypes rather than only stored entries, so the
            // result has an entry per known type, zero where the amount is not negative. Example:
            // Wood 4 and Stone -3 give Wood 0 and Stone -3.
            foreach (var resourceType in Resource.GetAllTypes())
            {
                var amount = GetAmountOfType(resourceType);
                var negativeAmount = Mathf.Min(0, amount);
                negativeCollection.AddResource(new Resource(resourceType, negativeAmount));
            }
            return negativeCollection;
        }

        public ResourceCollection GetPositiveResources()
        {
            ResourceCollection positiveCollection = new ResourceCollection();
            // Mirror of GetNegativeResources keeping only positive parts: Wood 4 and Stone -3 give
            // Wood 4 and Stone 0.
            foreach (var resourceType in Resource.GetAllTypes())
            {
                var amount = GetAmountOfType(resourceType);
                var positiveAmount = Mathf.Max(0, amount);
                positiveCollection.AddResource(new Resource(resourceType, positiveAmount));
            }
            return positiveCollection;
        }

        public static ResourceCollection MergeWithMaximum(ResourceCollection rc1, ResourceCollection rc2)
        {
            ResourceCollection rc = new ResourceCollection();
            // Builds the union of types from both collections by reading their _list fields
            // directly.
            HashSet<Resource.Type> allResourcesFromCollections = new HashSet<Resource.Type>();
            rc1._list.ForEach(res => { allResourcesFromCollections.Add(res.type); });
            rc2._list.ForEach(res => { allResourcesFromCollections.Add(res.type); });
            
            foreach (var t in allResourcesFromCollections)
            {
                var amountRc1 = rc1.GetAmountOfType(t);
                var amountRc2 = rc2.GetAmountOfType(t);
                // For each type the larger amount wins: rc1 {Wood 2, Stone 4} and rc2 {Wood 5,
                // Stone 1} give {Wood 5, Stone 4}. HashSet iteration order is not defined, so
                // neither is the order of entries in the result.
                var max = Math.Max(amountRc1, amountRc2);
                rc.AddResource(new Resource(t, max));
            }
            return rc;
        }
    }
}
