/*
 * A generic horizontal list that keeps one cell per item and reuses the cell instances it has
 * already created across Setup calls. Setup fills or hides cells, forces a canvas update, and
 * resets scrolling to the left edge. Button presses are forwarded as item ids with a click sound,
 * and ScrollToItem tweens the scroll position to bring an off-screen item into view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using fenlevio.foundation;
using Alsanor.Signals;
using fenlevio.application;

namespace fenlevio.city
{
	public partial class ScrollView<TCellView, TItemData> : MonoBehaviour
		where TCellView : MonoBehaviour, IScrollCellItem<TItemData>
		where TItemData : IItemData
	{
		public ScrollRect scrollRect;
		public LayoutGroup scrollLayoutGroup;
		public TCellView cellViewPrefab;

		public Signal<string> onItemIdSelectedSignal = new Signal<string>();

		/// <summary>
		/// In this code, cells are only ever added and never destroyed; surplus cells are hidden
		/// instead.
		/// </summary>
		protected List<TCellView> _allCells = new List<TCellView>();
		private RectTransform _buttonContainer;
		private Sequence _listScrollSequence;

		public void Setup(List<TItemData> items)
		{
			ConfigureAllSelectableItems(items);
			Canvas.ForceUpdateCanvases();
			scrollRect.horizontalNormalizedPosition = 0f;
		}

		protected void Awake()
		{
			// Because the prefab is hidden, newly instantiated copies start inactive until
			// ConfigureAllSelectableItems activates them.
			_buttonContainer = scrollRect.content;
			cellViewPrefab.gameObject.SetActive(false);
		}

		public void Refresh()
		{
			ScrollToSelectedItem();
		}
        
		private void ConfigureAllSelectableItems(List<TItemData> itemData)
		{
			int dataCount = itemData.Count;
			int cachedCellsCount = _allCells.Count;

			// Example: with 3 cached cells and 5 items, two cells are created; with 5 cached cells
			// and 3 items, cells 3 and 4 are hidden. In both cases, the first dataCount cells are
			// shown and filled in order.
			if (dataCount > cachedCellsCount)
			{
				InstantiateSelectableCustomizationItems(dataCount - cachedCellsCount);
			}
			else if (cachedCellsCount > dataCount)
			{
				for (int i = dataCount; i < cachedCellsCount; i++)
				{
					TCellView cellView = _allCells[i];
					cellView.gameObject.SetActive(false);
				}
			}

			for (int i = 0; i < dataCount; i++)
			{
				TCellView cellView = _allCells[i];
				cellView.gameObject.SetActive(true);
				TCellView cell = _allCells[i];
				cell.ShowData(itemData[i]);
			}
		}

		private void InstantiateSelectableCustomizationItems(int count)
		{
			for (int i = 0; i < count; i++)
			{
				TCellView buttonContainer = Instantiate(cellViewPrefab, _buttonContainer);
				// Each cell is subscribed once, when it is created, so reused cells never gain
				// duplicate listeners.
				buttonContainer.onButtonPressedSignal.AddListener(OnSelectButtonPressed);
				_allCells.Add(buttonContainer);
			}
		}

		private void OnSelectButtonPressed(string itemId)
		{
			onItemIdSelectedSignal.Dispatch(itemId);
			AudioEngine.Instance.PlaySFX(Sounds.UI.SMALL_BUTTON_CLICK, false, 0, Random.Range(0.8f, 1f), 1f, false);
		}

		public TCellView GetCellView(string cellId)
		{
			// Hidden surplus cells stay in the list, so a stale Id can still match; the result is
			// null when no cell matches.
			return _allCells.Find(s => s.Id == cellId);
		}

		public RectTransform GetRectTransformOfItem(string itemId)
		{
			TCellView item = _allCells.Find(s => s.Id == itemId);
			if (item)
				return item.transform as RectTransform;
			return null;
		}

		private static bool IsSelected(TCellView s)
		{
			return s.IsSelected;
		}

		public void ScrollToItem(string itemId)
		{
			RectTransform selectionTransform = GetRectTransformOfItem(itemId);
			if (selectionTransform)
			{
				//  Get Selection World corners (Bottom Left, Top Left, Top Right, Bottom Right)
				Vector3[] elementWorldCorners = new Vector3[4];
				selectionTransform.GetWorldCorners(elementWorldCorners);

				float selectedObjectLeftBorder = elementWorldCorners[0].x;
				float selectedObjectRightBorder = elementWorldCorners[3].x;

				//  Get ScrollRect World corners (Bottom Left, Top Left, Top Right, Bottom Right)
				RectTransform scrollRectTransform =
					(RectTransform) scrollRect.transform;

				Vector3[] scrollRectWorldCorners = new Vector3[4];
				scrollRectTransform.GetWorldCorners(scrollRectWorldCorners);

				float scrollRectLeftBorder = scrollRectWorldCorners[0].x;
				float scrollRectRightBorder = scrollRectWorldCorners[3].x;

				// Scrolls only when the item extends past either edge of the viewport in world x;
				// fully visible items leave the scroll position alone.
				if (selectedObjectLeftBorder < scrollRectLeftBorder ||
				    selectedObjectRightBorder > scrollRectRightBorder)
				{
					// Example: content 1000, padding 20 on each side and cell width 160 give 800;
					// an item at anchored x 480 with width 160 scrolls to 400/800 = 0.5.
					float scrollableWitdh = scrollRect.content.rect.width -
					                        scrollLayoutGroup.padding.left -
					                        scrollLayoutGroup.padding.right -
					                        cellViewPrefab.rectTransform.rect.width;
					float scrollTo = selectionTransform.anchoredPosition.x - selectionTransform.rect.width / 2;
					float valueToScroll = Mathf.Clamp01(scrollTo / scrollableWitdh);

					// Any running scroll tween is killed first, so repeated calls do not fight
					// over the position.
					if (_listScrollSequence != null)
						_listScrollSequence.Kill(false);

					_listScrollSequence = TweenFactory.UISequence().
					Insert(0,
						DOTween.To(
							() => scrollRect.horizontalNormalizedPosition,
							p => scrollRect.horizontalNormalizedPosition = p,
							valueToScroll,
							0.15f));
				}
			}
		}
	}
}
