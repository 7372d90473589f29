using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;

namespace fenlevio.city
{
	/// <summary>
	/// A row of reward items, one per reward config. Setup replaces the items shown before.
	/// </summary>
	public class RewardListBehaviour : MonoBehaviour
	{
		public RewardsDialogItemBehaviour rewardItemPrefab;
		public Transform itemContainer;

		private readonly List<RewardsDialogItemBehaviour> _items = new List<RewardsDialogItemBehaviour>();

		private void Awake()
		{
			// The prefab stays in the hierarchy as a hidden template.
			rewardItemPrefab.gameObject.SetActive(false);
		}

		public void Setup(List<RewardItemConfig> rewards)
		{
			foreach (var item in _items)
			{
				Destroy(item.gameObject);
			}
			_items.Clear();

			if (rewards == null)
			{
				return;
			}

			foreach (RewardItemConfig reward in rewards)
			{
				RewardsDialogItemBehaviour item = Instantiate(rewardItemPrefab, itemContainer);
				item.gameObject.SetActive(true);
				item.ConfigureWithRewardItemConfig(reward, null, false);
				_items.Add(item);
			}
		}
	}
}
