/*
 * Dialog for building a monument with resources. Configure compares the player's resources with
 * the build price, marks the missing types in the price list, and shows either the build button
 * with its ribbon or a show-me button. The show-me button dismisses with the missing types. A
 * buy-coins button opens the coins shop, tagged with this node. Building runs the monument command
 * and dismisses with its coin and resource results.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class BuildMonumentDialogRoot : BaseBuildDialogRoot
    {
        [Inject] protected CommandFactory _commandFactory;
        [Inject] protected CityModel _cityModel;
        [Inject] protected IResourceDescriptionConfig _resourceDescriptions;
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected UserDataModel _userDataModel;

        public Button closeButton;
        public TextMeshProUGUI nameLabel;

        public RawImage monumentIconRaw;

        public BuyCoinsButton buyCoinsButton;
        public BuildingConstructionTextureHelper buildingConstructionTextureHelper;

        [Header("Build")]
        public ResourceListPanel buildPanelResourceList;

        public Button buildButton;
        public GameObject ribbonPanel;

        [Header("Not Ready To Build")]
        public Button centeredShowMeButton;

        private NodePath _nodePath;
        private bool _canBuy;
        /// <summary>
        /// Starts as an empty list so the show-me result has a value even before Configure computes
        /// the real one.
        /// </summary>
        ReadOnlyCollection<Resource.Type> _missingResourceTypes = new List<Resource.Type>().AsReadOnly();

        public override void OnPostConstruct()
        {
            closeButton.AddClickListener(HandleCloseButtonClicked);
            buildButton.AddClickListener(HandleBuildButtonClicked);
            centeredShowMeButton.AddClickListener(HandleShowMeButtonClicked);

            // Kept transparent until ApplyToRawImage sets its texture and turns it white.
            monumentIconRaw.color = Color.clear;
        }

        public override void Configure(NodePath nodePath)
        {
            _nodePath = nodePath;

            var monumentConfig = _cityModel.GetCityConfig().GetMonumentNodeConfig(_nodePath);
            nameLabel.text = LocalizationHelpers.GetNonFactoryBuildingName(_cityModel, _nodePath);

            var spriteToSet = _buildingSpriteHelper.GetSprite(_nodePath, _cityModel);

            buildingConstructionTextureHelper.ApplyToRawImage(monumentIconRaw, spriteToSet);

            var buildPrice = monumentConfig.GetBuildPrice();
            var currentResourceAmounts = _cityModel.GetResources();
            // _canBuy decides which buttons show. The missing types are used both to highlight
            // entries in the price list and as the show-me result.
            _canBuy = currentResourceAmounts.ContainsResourceCollection(buildPrice);
            var missingResources = currentResourceAmounts.GetMissingResources(buildPrice);

            _missingResourceTypes = missingResources.GetTypeList();

            buildPanelResourceList.UpdateWithResources(buildPrice, _resourceDescriptions, false, _missingResourceTypes);

            centeredShowMeButton.gameObject.SetActive(!_canBuy);
            buildButton.gameObject.SetActive(_canBuy);
            ribbonPanel.SetActive(_canBuy);
            SetupCoinsButton();
        }

        /// <summary>
        /// Returns the centered show-me button's transform whether or not that button is currently
        /// active.
        /// </summary>
        public RectTransform GetActiveShowMeButtonRectTransform()
        {
            return centeredShowMeButton.transform as RectTransform;
        }

        private void HandleBuildButtonClicked()
        {
            StartCoroutine(BuildRoutine());
        }

        private void HandleShowMeButtonClicked()
        {
            Dismiss(BuildResult.ShowMeMissingResources(_missingResourceTypes));
        }

        private IEnumerator BuildRoutine()
        {
            var command = _commandFactory.Get<BuildMonumentCommand>();
            yield return command.ExecuteAsync(_nodePath);

            Dismiss(BuildResult.Built(command.netCoins, command.netResources));
        }

        private void SetupCoinsButton()
        {
            var currentCoins = _userDataModel.GetInventory();
            buyCoinsButton.coinsLabel.SetupWithUserInventory(currentCoins);

            buyCoinsButton.buyButtonPressedSignal.AddListener(HandleBuyCoinsButtonPressed);

            // With this flag on, the buy button in this dialog is made non-interactable.
            if (_featureFlags.autoBuyIfEnoughCoinsBought)
            {
                buyCoinsButton.buyButton.interactable = false;
            }
        }

        private void HandleBuyCoinsButtonPressed()
        {
            // Tags the purchase as a monument payment from the city map, tied to this node's path
            // at tier 0.
            var trackingData = new HardCurrencyFlowTrackingData("pay_for_monument", "city_map", false, new TierPath(_nodePath, 0));
            var flowTrackingData = new PaymentFlowTrackingData(trackingData);
            // The returned operation is not yielded on here, so this method returns without
            // waiting for the shop.
            _commandFactory.Get<ShowCoinsShopCommand>().ExecuteAsync(flowTrackingData, false);
        }
    }
}
