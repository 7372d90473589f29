/*
 * One factory choice in a selection list. Configure fills in price, icons and name and stores the
 * resource type. A click dispatches that type through onBuildSignal to its listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using fenlevio.application;

namespace fenlevio.city
{

	public class SelectableFactoryItem : MonoBehaviour
	{

		public TextMeshProUGUI priceLabel; 
		public TextMeshProUGUI nameLabel;
		public Button button;
		public Image factoryIcon;
		public Image resourceIcon;
		public ButtonSignal<Resource.Type> onBuildSignal = new ButtonSignal<Resource.Type>();

		private Resource.Type _resourceType;


		public void Awake()
		{
			// Registered once in Awake, independent of Configure. Each click dispatches whatever
			// resource type Configure last stored.
			button.AddClickListener(OnBuildButtonClick);
		}

		public void Configure(int price, Sprite resourceSprite, Sprite factorySprite, Resource.Type resourceType)
		{
			priceLabel.text = L.FormatNumber(price);
			resourceIcon.sprite = resourceSprite;
			factoryIcon.sprite = factorySprite;
			_resourceType = resourceType;
			nameLabel.text = LocalizationHelpers.GetFactoryName(resourceType);
		}

		private void OnBuildButtonClick()
		{
			if (onBuildSignal != null)
			{
				onBuildSignal.Dispatch(_resourceType);
			}
		}
	}
}
