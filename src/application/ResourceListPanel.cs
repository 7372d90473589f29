/*
 * Shows a list of resource, boost and coin rows as children of this object. Awake creates one
 * pooled row per resource type, and boost and coin rows are instantiated as needed.
 * UpdateWithResources turns the pooled rows on or off and orders them by their enum value, shifted
 * by one when a header sits first. UpdateWithBoosts drops every row from the active list, destroys
 * the rows that are not pooled and appends boost rows. _activeElements is shared by all update
 * methods and drives the staggered entry animation. Highlight calls act only on a pooled row that
 * is active in the hierarchy.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class ResourceListPanel : MonoBehaviour
    {
        public RectTransform header;
        public ResourceListElement elementPrefab;

        /// <summary>
        /// One pooled row per resource type. The lookups here and in
        /// TransformForElementOfResourceType assume every type has an entry, so Awake must have run
        /// first.
        /// </summary>
        private readonly Dictionary<Resource.Type, ResourceListElement> _elements = new Dictionary<Resource.Type, ResourceListElement>();
        /// <summary>
        /// Rows currently shown, in activation order; it holds both pooled and instantiated rows.
        /// </summary>
        private readonly List<ResourceListElement> _activeElements = new List<ResourceListElement>();

        /// <summary>
        /// Coin row from the last PrependCoins call; the next call replaces it.
        /// </summary>
        private ResourceListElement _activeCoinElement = null;

        public List<ResourceListElement> ActiveElements
        {
            get { return _activeElements; }
        }

        private void Awake()
        {
            // Hidden so the template itself never shows as a row.
            elementPrefab.gameObject.SetActive(false);
            var allTypes = Resource.GetAllTypes();
            foreach (var resourceType in allTypes)
            {
                var listElement = CreateNewElement();
                _elements[resourceType] = listElement;
            }
        }

        public void UpdateWithResources(IResourceCollectionReadonly resources, IResourceDescriptionConfig resourceDescriptions,
            bool showNonPositive = false, System.Collections.ObjectModel.ReadOnlyCollection<Resource.Type> missingResourceTypes = null)
        {
            var allTypes = Resource.GetAllTypes();
            foreach (var resourceType in allTypes)
            {
                var listElement = _elements[resourceType];
                var amount = resources.GetAmountOfType(resourceType);
                // A type is shown when its amount is positive, or, with showNonPositive, when the
                // collection holds an entry for it even at zero or below.
                if (amount > 0 || (showNonPositive && resources.HasResourceOfType(resourceType)))
                {
                    var isMissing = (missingResourceTypes != null) && missingResourceTypes.Contains(resourceType);

                    listElement.gameObject.SetActive(true);
                    if (!_activeElements.Contains(listElement))
                        _activeElements.Add(listElement);
                    // Position follows the enum value, so rows keep enum order whichever are
                    // visible; a type with value 2 goes to index 3 when a header exists.
                    listElement.transform.SetSiblingIndex(GetSiblingIndex((int) resourceType));
                    listElement.UpdateWithResource(amount, resourceDescriptions.GetDescriptionForType(resourceType), isMissing);
                }
                else
                {
                    listElement.gameObject.SetActive(false);
                    _activeElements.Remove(listElement);
                }
            }
        }

        public void UpdateWithBoosts(List<Boost> boosts, IBoostDescriptionConfig boostDescriptions)
        {
            ClearPanel();

            for (var i = 0; i < boosts.Count; i++)
            {
                var boost = boosts[i];
                var listElement = CreateNewElement();

                listElement.gameObject.SetActive(true);
                _activeElements.Add(listElement);
                // Boost rows go after every resource slot: with five types, the first boost gets
                // index 5 and the second gets index 6.
                listElement.transform.SetSiblingIndex(_elements.Count + i);
                listElement.UpdateWithBoosts(boost.amount, boostDescriptions.GetDescriptionForType(boost.boostType));
            }
        }

        private void ClearPanel()
        {
            foreach (var activeElement in _activeElements)
            {
                // Pooled rows are kept for reuse, so only rows made for boosts or coins are
                // destroyed.
                if (!_elements.ContainsValue(activeElement))
                {
                    Destroy(activeElement.gameObject);
                }
            }

            _activeElements.Clear();
        }

        public void UpdateWithResourceTypes(List<Resource.Type> resourceTypes, IResourceDescriptionConfig resourceDescriptions)
        {
            // Each type gets amount 1 so it passes the positive-amount check in
            // UpdateWithResources.
            var resources = new ResourceCollection(resourceTypes.ConvertAll(resType => new Resource(resType, 1)));
            UpdateWithResources(resources, resourceDescriptions);
        }

        public void PrependCoins(int amount, ICoinsShopDescriptionsConfig coinsShopDescriptions, bool areMissing = false)
        {
            if (_activeCoinElement)
            {
                // Removed from the active list before destruction so CreateShowAnimation never
                // reaches a destroyed row.
                _activeElements.Remove(_activeCoinElement);
                Destroy(_activeCoinElement.gameObject);
            }

            var listElement = CreateNewElement();

            listElement.gameObject.SetActive(true);
            _activeElements.Add(listElement);
            // Moved to the first slot after the header, which shifts the later rows down.
            listElement.transform.SetSiblingIndex(GetSiblingIndex(0));
            listElement.UpdateWithCoins(amount, coinsShopDescriptions.GetIcon(), areMissing);

            _activeCoinElement = listElement;
        }

        public Transform TransformForElementOfResourceType(Resource.Type resourceType)
        {
            // Returns the pooled row even when it is hidden.
            var resourceElement = _elements[resourceType];
            return resourceElement.transform;
        }

        public Sequence CreateShowAnimation()
        {
            var sequence = TweenFactory.UISequence();

            foreach (var i in _activeElements)
            {
                // The delay grows with position, so a row at index 3 starts 0.3 seconds in and the
                // rows cascade from the top; a header counts toward the index.
                var delay = i.transform.GetSiblingIndex() * 0.1f;

                sequence.Insert(delay, i.canvasGroup.DOFade(0f, 0.3f).From());
                // A relative From starts each row 100 units right of its current local x and
                // slides it back.
                sequence.Insert(delay, i.canvasGroup.transform.DOLocalMoveX(100f, 0.3f).From(true));
            }

            return sequence;
        }

        private ResourceListElement CreateNewElement()
        {
            var element = Instantiate(elementPrefab);
            // Passing false keeps the prefab's local layout values instead of its world position.
            element.transform.SetParent(this.transform, false);
            element.gameObject.SetActive(false);
            return element;
        }

        private int GetSiblingIndex(int itemIndex)
        {
            // The header, when present, is the first element
            if (header != null)
                return itemIndex + 1;

            return itemIndex;
        }

        #region Highlighting

        public void StartResourceHighlight(Resource.Type resourceType)
        {
            var highlight = GetHighlight(resourceType);
            if (highlight)
            {
                highlight.PlayHighlightAnimation();
            }
        }

        public void StopResourceHighlight(Resource.Type resourceType)
        {
            var highlight = GetHighlight(resourceType);
            if (highlight)
            {
                highlight.StopHighlight();
            }
        }

        private ResourceListElementHighlight GetHighlight(Resource.Type resourceType)
        {
            ResourceListElementHighlight highlight = null;

            var target = TransformForElementOfResourceType(resourceType);
            // Hidden rows give null, so start and stop do nothing for them.
            if (target && target.gameObject.activeInHierarchy)
            {
                highlight = target.GetComponent<ResourceListElementHighlight>();
            }

            return highlight;
        }
        
        #endregion
    }
}
