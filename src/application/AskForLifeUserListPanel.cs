/*
 * Shows up to four friend items for life requests plus one shared overflow item counting the rest,
 * and builds the tweens that animate hearts into them and slide them out. AddRequest creates and
 * staggers items until the cap is reached, after which it reveals the overflow item and updates
 * its counter. The Create methods return sequences for a caller to chain, and all of them run on
 * unscaled time.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
	public class AskForLifeUserListPanel : MonoBehaviour
	{
		public AskForLiveUserListItem userListItemPrefab;
		public CanvasGroup additionalFriendsItem;
		public TextMeshProUGUI additionalFriendsCounterLabel;
		public List<Image> addtionalFriendsHeartImages;
		
		private readonly List<AskForLiveUserListItem> _userItemList = new List<AskForLiveUserListItem>(MAX_USERS_IN_LIST);
		private IImageCacheService _imageCacheService;
		/// <summary>
		/// Counts every added request, including those beyond the cap, so the overflow count is
		/// this value minus MAX_USERS_IN_LIST.
		/// </summary>
		private int addedItems;
		
		const int MAX_USERS_IN_LIST = 4; 
		
		public void Configure(IImageCacheService imageCacheService)
        {
            _imageCacheService = imageCacheService;
        }

		public void AddRequest(LifeRequest lifeRequest)
		{
			addedItems++;
			if (_userItemList.Count < MAX_USERS_IN_LIST)
			{
				var userListItem = Instantiate(userListItemPrefab);
				userListItem.transform.SetParent(transform, false);
				userListItem.Configure(lifeRequest, _imageCacheService);
				userListItem.PlayShowAnimation(_userItemList.Count);
				_userItemList.Add(userListItem);
			}
			else
			{
				additionalFriendsItem.gameObject.SetActive(true);
				int addedAdditionalFriends = addedItems - MAX_USERS_IN_LIST;
				// Only the first overflow request (count 1) pops the overflow item in and moves it
				// after the items; the sixth request gives a count of 2, skips this and only
				// updates the label to plus 2.
				if (addedAdditionalFriends <= 1)
				{
					additionalFriendsItem.transform.DOScale(0f, 0.3f).From().SetEase(Ease.OutBack)
					                     .SetUpdate(true)
					                     .SetDelay(0.5f);
					additionalFriendsItem.transform.SetAsLastSibling();
				}

				additionalFriendsCounterLabel.text = L.Format(LocaKeys.GENERAL_plus_label, L.FormatNumber(addedAdditionalFriends));
			}
		}
		
		public Sequence CreateDistributeHeartsAnimation(Transform heartAnimationStartingPoint)
		{
			var sequence = DOTween.Sequence().SetUpdate(true);
			float currentDelay = 0f;
			
			// Each item's heart starts 0.2 s after the previous one; with four items they start at
			// 0, 0.2, 0.4 and 0.6, and the overflow hearts start at 0.8.
			foreach (var userItem in _userItemList)
			{
				sequence.Insert(currentDelay, userItem.CreateReceiveHeartAnimation(heartAnimationStartingPoint));
				currentDelay += 0.2f;
			}
					
			// Inserted whether or not the overflow item was ever activated.
			sequence.Insert(currentDelay, CreateReceiveHeartAnimationForAdditionalFriends(heartAnimationStartingPoint));
			return sequence;
		}

		Tween CreateReceiveHeartAnimationForAdditionalFriends(Transform heartAnimationStartingPoint)
		{
			var sequence = DOTween.Sequence().SetUpdate(true);
			const float currentDelay = 0.1f;
			// Each overflow heart starts 0.1 s after the previous one, flies in from the start
			// point while growing to 1.5, then settles back to scale 1 from 0.4 s.
			for (int i = 0; i < addtionalFriendsHeartImages.Count; i++)
			{
				Image image = addtionalFriendsHeartImages[i];
				sequence.Insert(i * currentDelay, image.DOFade(1f, 0.05f));
				sequence.Insert(i * currentDelay, image.transform.DOScale(1.5f, 0.4f));
				sequence.Insert(i * currentDelay, image.transform.DOMoveX(heartAnimationStartingPoint.position.x, 0.5f).From().SetEase(Ease.OutSine));
				sequence.Insert(i * currentDelay, image.transform.DOMoveY(heartAnimationStartingPoint.position.y, 0.5f).From().SetEase(Ease.InSine));
				sequence.Insert(i * currentDelay + 0.4f, image.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack));
			}
            
			return sequence;
		}
		

		public Tween CreateMoveOutItemsAnimation()
		{
			var sequence = DOTween.Sequence().SetUpdate(true);
			float currentDelay = 0f;

			sequence.Insert(currentDelay, CreateMoveOutAnimationForAdditionalFriends());
			currentDelay += 0.1f;
			
			// Items leave in reverse order after the overflow item, 0.1 s apart; with four items
			// the last one starts at 0.1 s and the first at 0.4 s.
			for (int i = _userItemList.Count - 1; i >= 0 ; i--)
			{
				var userItem = _userItemList[i];
				sequence.Insert(currentDelay, userItem.CreateMoveOutAnimation());
				currentDelay += 0.1f;
			}
			
			return sequence;
		}

		Tween CreateMoveOutAnimationForAdditionalFriends()
		{
			var sequence = DOTween.Sequence().SetUpdate(true);
			sequence.Insert(0, additionalFriendsItem.transform.DOLocalMoveX(200f, 0.3f).SetRelative().SetEase(Ease.InSine));
			sequence.Insert(0.2f, additionalFriendsItem.DOFade(0f,0.1f));
			return sequence;
		}
	}
}
