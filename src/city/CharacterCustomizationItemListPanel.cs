/*
 * Builds and maintains a horizontally scrolling list of selectable customization items. Configure
 * orders the item data for the chosen tab and reuses pooled item views, cloning more from a hidden
 * template when needed and deactivating extras. It then resets the scroll to the start. Presses on
 * any view are forwarded through itemSelectedSignal and play a click sound. Refresh re-syncs every
 * view and tweens the scroll so the selected item is visible. Awake must run before Configure,
 * because it caches the content container that new views are parented to.
 */
using System;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;
using System.Linq;
using DG.Tweening;
using Alsanor.Signals;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.city
{
    public class CharacterCustomizationItemListPanel : MonoBehaviour
    {

        public SelectableCharacterCustomizationItem selectableCharacterCustomizationPrefab;
        public ScrollRect scrollRect;
        public GridLayoutGroup scrollLayoutGroup;

        public Signal<CharacterCustomizationItemVO> itemSelectedSignal = new Signal<CharacterCustomizationItemVO>();
        /// <summary>
        /// Pool of item views in display order. Only the first N are active, where N is the item
        /// count of the last Configure. The pool never shrinks.
        /// </summary>
        private List<SelectableCharacterCustomizationItem> _allSelectableItems = new List<SelectableCharacterCustomizationItem>();
        private RectTransform _hatButtonContainer;
        /// <summary>
        /// Holds the running scroll tween so that a new scroll request can kill it instead of two
        /// tweens fighting over the position.
        /// </summary>
        private Sequence _listScrollSequence;

        protected void Awake()
        {
            _hatButtonContainer = scrollRect.content;
            // Clones copy this inactive state, so the template never shows and each clone appears
            // only once ConfigureAllSelectableItems activates it.
            selectableCharacterCustomizationPrefab.gameObject.SetActive(false);
        }

        public void Configure(List<CharacterCustomizationItemVO> itemVos, CharacterCustomizationTabsPanel.Tab tab)
        {
            List<CharacterCustomizationItemVO> viewObjectList = CreateOrderedListOfViewObjects(itemVos, tab);
            ConfigureAllSelectableItems(viewObjectList);
            // Forces the layout group to size the content for the newly activated views before the
            // scroll position is reset.
            Canvas.ForceUpdateCanvases();
            scrollRect.horizontalNormalizedPosition = 0;
        }

        public void Refresh()
        {
            foreach (SelectableCharacterCustomizationItem item in _allSelectableItems)
            {
                item.Refresh();
            }

            ScrollToSelectedItem();
        }

        /// <summary>
        /// Creates a list with the default order for the different item-types to display.
        /// </summary>
        private List<CharacterCustomizationItemVO> CreateOrderedListOfViewObjects(List<CharacterCustomizationItemVO> itemVos, CharacterCustomizationTabsPanel.Tab tab)
        {
            List<CharacterCustomizationItemVO> orderedList = new List<CharacterCustomizationItemVO>();
            // Each getter receives orderedList as its exclude list, and AddRange runs before the
            // next getter is called. An item therefore lands only in the first group it matches:
            // an unlocked item with a price shows up only among the unlocked ones. Items matching
            // none of the filters are left out.
            switch (tab) {
                case CharacterCustomizationTabsPanel.Tab.All:
                    orderedList.AddRange(GetSpecialItems(itemVos, orderedList));
                    orderedList.AddRange(GetUnlockedItems(itemVos, orderedList));
                    orderedList.AddRange(GetPurchasableItems(itemVos, orderedList));
                    orderedList.AddRange(GetLockedItems(itemVos, orderedList));
                    break;
                case CharacterCustomizationTabsPanel.Tab.Owned: {
                    orderedList.AddRange(GetUnlockedItems(itemVos, orderedList));
                    break;
                }
                default:
                    // An unsupported tab yields an empty list, so Configure hides every pooled
                    // view.
                    SBDebug.LogError("Unsupported tab type in Panel "+tab, null);
                    break;
            }

            return orderedList;
        }

        private List<CharacterCustomizationItemVO> GetSpecialItems(List<CharacterCustomizationItemVO> itemVos, List<CharacterCustomizationItemVO> excludeList)
        {
            // Special items are not sorted and keep the order of itemVos.
            return itemVos.FindAll(item => item.isUsedInEvent && item.isUnlocked && !excludeList.Contains(item));
        }

        private List<CharacterCustomizationItemVO> GetUnlockedItems(List<CharacterCustomizationItemVO> itemVos, List<CharacterCustomizationItemVO> excludeList)
        {
            var list = itemVos.FindAll(item =>  item.isUnlocked && !excludeList.Contains(item));
            // Ordinal comparison of the localized names orders by character code, so "Zebra" sorts
            // before "apple".
            list.Sort((x,y) => string.Compare(CharacterCustomizationLocalizationHelper.Localize(x.id), CharacterCustomizationLocalizationHelper.Localize(y.id), StringComparison.Ordinal));
            return list;
        }
        private List<CharacterCustomizationItemVO> GetPurchasableItems(List<CharacterCustomizationItemVO> itemVos, List<CharacterCustomizationItemVO> excludeList)
        {

            var list = itemVos.FindAll(item => item.price > 0 && !excludeList.Contains(item));
            // Ascending by price. List.Sort is not stable, so items with equal prices may come out
            // in any order.
            list.Sort((x,y) => x.price.CompareTo(y.price));
            return list;
        }
        private List<CharacterCustomizationItemVO> GetLockedItems(List<CharacterCustomizationItemVO> itemVos, List<CharacterCustomizationItemVO> excludeList)
        {
            // Only items with a valid unlock node count as locked. They are ordered by comparing
            // the formatted ids of those nodes.
            var list = itemVos.FindAll(item => item.unlockNode.IsValid() && !excludeList.Contains(item));
            list.Sort((x,y) =>
            {
                var firstNode = x.unlockNode;
                return (firstNode.ToFormattedId()).CompareTo(y.unlockNode.ToFormattedId());
            });
            return list;
        }

        /// <summary>
        /// Configures the given SelectableCustomizationItems to match the given data.
        /// Will instantiate new items if the given data count exceeds the amount of existing items.
        /// </summary>
        private void ConfigureAllSelectableItems(List<CharacterCustomizationItemVO> customizationItemsToDisplay)
        {
            int neededItemsCount = customizationItemsToDisplay.Count;
            int existingItemsCount = _allSelectableItems.Count;

            // With 4 existing and 7 needed, 3 views are cloned. With 10 existing and 6 needed,
            // views 6 to 9 are deactivated. In both cases the first N views are then reconfigured.
            if (neededItemsCount > existingItemsCount)
            {
                InstantiateSelectableCustomizationItems(neededItemsCount - existingItemsCount);
            } else if (existingItemsCount > neededItemsCount)
            {
                for (var i = neededItemsCount; i < existingItemsCount; i++)
                {
                    _allSelectableItems[i].gameObject.SetActive(false);
                }
            }

            for (var i = 0; i < neededItemsCount; i++)
            {
                _allSelectableItems[i].Configure(customizationItemsToDisplay[i]);
                _allSelectableItems[i].gameObject.SetActive(true);
            }
        }

        private void InstantiateSelectableCustomizationItems(int count)
        {
            for (int i = 0; i < count; i++)
            {
                SelectableCharacterCustomizationItem newSelectableItem = Instantiate(selectableCharacterCustomizationPrefab, _hatButtonContainer);
                // Listeners are attached only once, at creation, because the views are reused by
                // later Configure calls.
                newSelectableItem.ButtonPressedSignal.AddListener(OnSelectButtonPressed);
                newSelectableItem.button.AddClickListener(PlayButtonSound);
                _allSelectableItems.Add(newSelectableItem);
            }
        }

        private void OnSelectButtonPressed(CharacterCustomizationItemVO characterCustomizationItemVo)
        {
            itemSelectedSignal.Dispatch(characterCustomizationItemVo);
        }

        private static void PlayButtonSound()
        {
            // A random value between 0.8 and 1 is drawn on each press.
            AudioEngine.Instance.PlaySFX(Sounds.UI.SMALL_BUTTON_CLICK, false, 0, UnityEngine.Random.Range(0.8f, 1f), 1f, false);
        }

        public RectTransform GetRectTransformOfHatSelectable(string hatId)
        {
            // Find also scans deactivated pooled views and returns the first match.
            SelectableCharacterCustomizationItem foundHatItem = _allSelectableItems.Find(s => s.GetHatId() == hatId);
            if (foundHatItem)
            {
                return foundHatItem.button.transform as RectTransform;
            }

            return null;
        }

        #region UTILITIES

        public void ScrollToSelectedItem()
        {
            // Uses the first selected view. If none is selected, nothing scrolls.
            SelectableCharacterCustomizationItem foundHatItem = _allSelectableItems.Find(s => s.IsSelected());
            if (foundHatItem)
            {
                string hatId = foundHatItem.GetHatId();
                ScrollToItem(hatId);
            }
        }

        public void ScrollToItem(string hatId)
        {
            RectTransform hatSelRect = GetRectTransformOfHatSelectable(hatId);

            if (hatSelRect)
            {
                Vector3[] myCorners = new Vector3[4];
                // GetWorldCorners fills the corners in the order bottom-left, top-left, top-right,
                // bottom-right, so indices 0 and 3 give the left and right edges.
                hatSelRect.GetWorldCorners(myCorners);
                float hatStartX = myCorners[0].x;
                float hatEndX = myCorners[3].x;

                RectTransform scrollRectTransform = (RectTransform) scrollRect.transform;
                Vector3[] scrollPanelCorners = new Vector3[4];
                scrollRectTransform.GetWorldCorners(scrollPanelCorners);
                float scrollStartX = scrollPanelCorners[0].x;
                float scrollEndX = scrollPanelCorners[3].x;

                // Scrolling happens only when the item sticks out past either horizontal edge of
                // the viewport.
                bool needsScrollToMakeHatVisible = hatStartX < scrollStartX || hatEndX > scrollEndX;

                if (needsScrollToMakeHatVisible)
                {
                    var contentWidth = scrollRect.content.rect.width;
                    // Example: with content 1000 wide, padding 20 and 20, and cells 100 wide, the
                    // distance is 860. An item at x 480 with width 100 gives 430, which normalizes
                    // to 0.5. Clamp01 keeps the result within 0 to 1.
                    float scrollToMachtDistance = contentWidth - scrollLayoutGroup.padding.left - scrollLayoutGroup.padding.right - scrollLayoutGroup.cellSize.x;
                    float scrollValue = hatSelRect.anchoredPosition.x - hatSelRect.rect.width / 2;
                    float normalizedScrollValue = Mathf.Clamp01(scrollValue / scrollToMachtDistance);
                    if (_listScrollSequence != null)
                    {
                        _listScrollSequence.Kill();
                    }
                    // Tweens from the current normalized position to the target over 0.15 seconds.
                    _listScrollSequence = TweenFactory.UISequence()
                        .Insert(0,
                            DOTween.To(() => scrollRect.horizontalNormalizedPosition, p => scrollRect.horizontalNormalizedPosition = p, normalizedScrollValue, 0.15f));
                }
            }
        }

        #endregion
    }

}
