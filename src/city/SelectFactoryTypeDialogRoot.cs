using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;
using fenlevio.city.config;
using TMPro;
using fenlevio.application;

namespace fenlevio.city
{
	/// <summary>
	/// Dialog for picking which factory to build on an empty factory node; it offers one item per
	/// resource option in the node config.
	/// </summary>
	public class SelectFactoryTypeDialogRoot : BaseBuildDialogRoot
	{

		[Inject]
		protected CommandFactory _commandFactory;

		[Inject]
		protected CityModel _cityModel;

		[Inject]
		protected IResourceDescriptionConfig _resourceDescriptions;

		[Inject]
		protected IFactoryDescriptionConfig _factoryDescriptions;

		public Button closeButton;
		public TextMeshProUGUI nameLabel;
		public List<SelectableFactoryItem> selectableFactoryItems = new List<SelectableFactoryItem>();

		private NodePath _nodePath;
		private HardCurrencyFlowTrackingData _hardCurrencyFlowTrackingData;

		public override void OnPostConstruct()
		{
			closeButton.AddClickListener(HandleCloseButtonClicked);
		}

		public override void Configure(NodePath nodePath)
		{
			_nodePath = nodePath;
			_hardCurrencyFlowTrackingData = new HardCurrencyFlowTrackingData("build_factory", "city_map", false, new TierPath(_nodePath, 0));
			// The Show funnel step is tracked on every Configure, before any choice is made.
			_commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.Show);

			FactoryNodeConfig factoryNodeConfig = _cityModel.GetCityConfig().GetFactoryNodeConfig(_nodePath);

			//Configure factory selection buttons

			for (int i = 0; i < selectableFactoryItems.Count; ++i)
			{
				//For now we don't have n flexible amount of selectable items available. Instead we have a hardcoded number of placeholders in scene. As not all of them are used in all scenarios we need to disable them if we don't want to use them.
				if (i < factoryNodeConfig.resourceOptions.Count)
				{
					SelectableFactoryItem selectableFactoryItem = selectableFactoryItems[i];
					selectableFactoryItem.gameObject.SetActive(true);
					var resourceType = factoryNodeConfig.resourceOptions[i];
					Sprite resourceSprite = _resourceDescriptions.GetDescriptionForType(resourceType).icon;
					// Always take level 0 for factory icon, as we don't have different sprites for factories of different levels and classic mode. If we want that, ve have to distinguish here.
					Sprite factorySprite = _factoryDescriptions.GetDescriptionForType(resourceType).GetSprite(0);
					// The price shown is the tier 0 coin price, and BuildRoutine reads the same
					// tier, so the label and the tracked price match.
					int price = _cityModel.GetFactoryUpgradeTier(0, resourceType).priceCoins;
					selectableFactoryItem.Configure(price, resourceSprite, factorySprite, resourceType);
					// Listeners are added on every Configure and never removed, so configuring the
					// dialog twice adds a second listener per item.
					selectableFactoryItem.onBuildSignal.AddListener(HandleBuildButtonClicked);
				}
				else
				{
					selectableFactoryItems[i].gameObject.SetActive(false);
				}
			}

			nameLabel.text = L.Format(LocaKeys.CITY_chose_your_factory_v2);
		}

		private void HandleBuildButtonClicked(Resource.Type type)
		{
			StartCoroutine(BuildRoutine(type));
		}

		private IEnumerator BuildRoutine(Resource.Type type)
		{
			// The price is read again from the model rather than taken from the item label.
			int price = _cityModel.GetFactoryUpgradeTier(0, type).priceCoins;
			_hardCurrencyFlowTrackingData.ProductSelected(type.ToString(), 1, price);
			_commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.ChooseProduct);
			BuildFactoryCommand command = _commandFactory.Get<BuildFactoryCommand>();
			command.Configure(type, true, _hardCurrencyFlowTrackingData);
			yield return command.ExecuteAsync(_nodePath);

			// On failure the dialog stays open so the player can try another choice or close it.
			if (command.WasSuccessful)
			{
				Dismiss(BuildResult.Built(command.netCoins, command.netResources));
			}
		}

	}
}
