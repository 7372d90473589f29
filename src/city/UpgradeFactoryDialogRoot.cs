/*
 * Factory upgrade dialog. Configure computes the node's upgrade parameters, shows the factory
 * name, icon and upgrade price, and marks each tier panel as purchased, next or locked. It also
 * starts hard currency funnel tracking with the next tier index as the product. Pressing upgrade
 * records the choose-product step and runs the upgrade command with the same tracking data. On
 * success it plays a sound and dismisses with the coin change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.city
{
	public class UpgradeFactoryDialogRoot : BaseBuildDialogRoot
	{

		[Inject]
		protected CommandFactory _commandFactory;

		[Inject]
		protected CityModel _cityModel;

		[Inject]
		protected IResourceDescriptionConfig _resourceDescriptions;

		[Inject]
		protected ICoinsShopDescriptionsConfig _coinsShopDescriptions;

		public Button closeButton;
		public TextMeshProUGUI nameLabel;
		public Image factoryIcon;
		public List<UpgradeFactoryTierPanel> tierPanels;
		public Button upgradeButton;
		public TextMeshProUGUI upgradeButtonLabel;
		public Image upgradeButtonCoinIcon;

		private NodePath _nodePath;
		private HardCurrencyFlowTrackingData _hardCurrencyFlowTrackingData;

		public override void OnPostConstruct()
		{
			closeButton.AddClickListener(HandleCloseButtonClicked);
			upgradeButton.AddClickListener(HandleUpgradeButtonClicked);
		}

		public override void Configure(NodePath nodePath)
		{
			_nodePath = nodePath;
			FactoryUpgradeParameters upgradeParameters = _commandFactory.Get<CalculateFactoryUpgradeParametersCommand>().Execute(nodePath);
			Resource.Type resourceType = _cityModel.GetFactoryResourceType(nodePath);
			nameLabel.text = LocalizationHelpers.GetFactoryName(resourceType);
			factoryIcon.sprite = _buildingSpriteHelper.GetSprite(_nodePath, _cityModel);
			upgradeButtonLabel.text = L.FormatNumber(upgradeParameters.upgradePrice);
			upgradeButtonCoinIcon.sprite = _coinsShopDescriptions.GetIcon();

			// Tier panels are indexed from zero, while labels show i + 1. With nextTierIndex 2,
			// panels 0 and 1 are purchased, panel 2 is neither (the next to buy), and panel 3
			// onward are locked.
			for (int i = 0; i < tierPanels.Count; i++)
			{
				UpgradeFactoryTierPanel.Data tierPanelData = new UpgradeFactoryTierPanel.Data
				{
					isLocked = i > upgradeParameters.nextTierIndex,
					isPurchased = i < upgradeParameters.nextTierIndex,
					resourceDescription = _resourceDescriptions.GetDescriptionForType(resourceType),
					capacity = _cityModel.GetFactoryUpgradeTier(i, resourceType).capacity,
					tier = i + 1,
				};
				var tierPanel = tierPanels[i];
				tierPanel.Configure(tierPanelData);
			}

			// Each Configure call builds a fresh tracking record, whose product id is the next
			// tier index as text.
			_hardCurrencyFlowTrackingData = new HardCurrencyFlowTrackingData("upgrade_factory", "city_map", false, new TierPath(_nodePath, 0));
			string productId = upgradeParameters.nextTierIndex.ToString();
			_hardCurrencyFlowTrackingData.ProductSelected(productId, 1, upgradeParameters.upgradePrice);
			_commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.Show);
		}

		private void HandleUpgradeButtonClicked()
		{
			StartCoroutine(UpgradeRoutine());
		}

		private IEnumerator UpgradeRoutine()
		{
			// Relies on Configure having run first, since Configure creates the tracking data used
			// here.
			_commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.ChooseProduct);
			UpgradeFactoryCommand upgradeFactoryCommand = _commandFactory.Get<UpgradeFactoryCommand>();
			upgradeFactoryCommand.Configure(_hardCurrencyFlowTrackingData);
			yield return upgradeFactoryCommand.ExecuteAsync(_nodePath);

			// On failure the dialog stays open and nothing is redrawn.
			if (upgradeFactoryCommand.WasSuccessful)
			{
				_commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.PURCHASE_SUCCESFULL);
				Dismiss(BuildResult.Upgraded(upgradeFactoryCommand.netCoins));
			}
		}

	}

}
