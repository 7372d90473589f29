using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;
using UnityEngine.UI;

namespace fenlevio.application
{
	public class FriendSelectorContentBehaviour : MonoBehaviour
	{
		public FriendSelectorListItemBehaviour listItemPrefab;
		public Transform listContent;
		public Button selectAllButton;
		public Image selectAllTickImage;

		public readonly Signal selectionChangedSignal = new Signal();

		private bool _isAllSelected;
		/// <summary>
		/// Starts true because the list starts with no items.
		/// </summary>
		private bool _isNoneSelected = true;

		private readonly List<FriendSelectorListItemBehaviour> _itemList = new List<FriendSelectorListItemBehaviour>();

		private void Start()
		{
			this.selectAllButton.AddClickListener(HandleSelectAllButtonClick);
			// Start forces the tick shown and the all-selected flag on, even before any item
			// exists, until the next recalculation.
			SetSelectAllEnabled(true);
		}

		public void AddItem(FacebookUserData userData, IImageCacheService imageCacheService)
		{
			//Create and initialise UI item for user data
			var behaviour = Instantiate(this.listItemPrefab);
			behaviour.Configure(userData, imageCacheService);

			behaviour.transform.SetParent(listContent, false);
			behaviour.selectedStateChangedByClickSignal.AddListener(HandleItemSelectedStateChangedSignal);

			_itemList.Add(behaviour);
			// Each add recalculates and dispatches selectionChangedSignal, so adding many items
			// dispatches once per item.
			CalculateSelectionState();
		}

		public void RemoveItem(FacebookUserData userData)
		{
			// If no item has this user id, Find returns null and the listener removal below
			// throws.
			var behaviour = _itemList.Find(i => i.FacebookUserData.UserId == userData.UserId);
			_itemList.Remove(behaviour);
			behaviour.selectedStateChangedByClickSignal.RemoveListener(HandleItemSelectedStateChangedSignal);
			Destroy(behaviour.gameObject);
			CalculateSelectionState();
		}

		public IEnumerable<FacebookUserData> GetAllSelectedFriends()
		{
			List<FacebookUserData> dataList = new List<FacebookUserData>();
			foreach(var item in _itemList)
			{
				if (item.IsSelected)
				{
					dataList.Add(item.FacebookUserData);
				}
			}
			return dataList;
		}

		public bool IsEmpty()
		{
			return _itemList.Count <= 0;
		}

		/// <summary>
		/// Toggles from the stored flag, so after a mixed selection the first click selects all.
		/// </summary>
		private void HandleSelectAllButtonClick()
		{
			//Toggle the select all state
			_isAllSelected = !_isAllSelected;

			//set the selection state of all items to the inverse of the current state
			foreach(var item in _itemList)
			{
				// Setting IsSelected here is not a click, so no per-item signal fires; state is
				// fixed directly below instead.
				item.IsSelected = _isAllSelected;
			}

			//set the none selected property
			_isNoneSelected = !_isAllSelected;

			SetSelectAllEnabled(_isAllSelected);

			//inform external observers of a change in selection state
			selectionChangedSignal.Dispatch();
		}

		private void HandleItemSelectedStateChangedSignal()
		{
			//calculate the selection state of all items
			CalculateSelectionState();
		}

		private void CalculateSelectionState()
		{
			//determine both the all selected and none selected states i.e. are we all selected or not
			bool isAllSelected = _itemList.Count > 0; //initial value must account for no items as .all will initially yield true
			_isNoneSelected = true;//inital value
			foreach(var item in _itemList)
			{
				//accumulate all values to get the final answer
				isAllSelected = isAllSelected && item.IsSelected;
				_isNoneSelected = _isNoneSelected && !item.IsSelected;
			}

			SetSelectAllEnabled(isAllSelected);

			//inform external observers of a change in selection state
			selectionChangedSignal.Dispatch();
		}

		/// <summary>
		/// Keeps _isAllSelected in step with the tick so the next select-all click toggles from
		/// what is shown.
		/// </summary>
		private void SetSelectAllEnabled(bool isEnabled)
		{
			_isAllSelected = isEnabled;

			if (isEnabled)
			{
				// Scales the tick in over 0.3 s with overshoot; hiding takes 0.1 s.
				TweenFactory.UISequence()
					.Append(selectAllTickImage.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack));
			}
			else
			{
				TweenFactory.UISequence()
					.Append(selectAllTickImage.transform.DOScale(Vector3.zero, 0.1f));
			}
		}

		public bool HasSelectedItems()
		{
			return _isNoneSelected != true;
		}
	}
}
