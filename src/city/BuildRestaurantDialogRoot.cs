/*
 * Dialog for claiming a restaurant's rewards at a node. It shows the building's sprite and lists
 * the resource rewards, with any coin reward placed first. On claim it runs the claim command and
 * dismisses with a Built result carrying the command's net coins and resources.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class BuildRestaurantDialogRoot : BaseBuildDialogRoot
    {
        [Inject] protected CommandFactory _commandFactory;
        [Inject] protected CityModel _cityModel;
        [Inject] protected IResourceDescriptionConfig _resourceDescriptions;
        [Inject] protected ICoinsShopDescriptionsConfig _coinsShopDescriptions;

        private NodePath _nodePath;

        public Button closeButton;
        public TextMeshProUGUI nameLabel;
        public Image restaurantIcon;
        public ResourceListPanel resourceList;
        public Button claimButton;

        public override void OnPostConstruct()
        {
            closeButton.AddClickListener(HandleCloseButtonClicked);
            claimButton.AddClickListener(HandleClaimButtonClicked);
        }

        public override void Configure(NodePath nodePath)
        {
            _nodePath = nodePath;

            var restaurantConfig = _cityModel.GetCityConfig().GetRestaurantNodeConfig(_nodePath);
            nameLabel.text = LocalizationHelpers.GetNonFactoryBuildingName(_cityModel, _nodePath);

            restaurantIcon.sprite = _buildingSpriteHelper.GetSprite(_nodePath, _cityModel);

            var rewards = restaurantConfig.GetResourceRewards();
            resourceList.UpdateWithResources(rewards, _resourceDescriptions);

            var coinsReward = restaurantConfig.coinsReward;
            // Only a positive coin reward is added to the list; zero or negative leaves it out.
            if (coinsReward > 0)
            {
                resourceList.PrependCoins(coinsReward, _coinsShopDescriptions);
            }
        }

        private void HandleClaimButtonClicked()
        {
            StartCoroutine(ClaimRoutine());
        }

        private IEnumerator ClaimRoutine()
        {
            var command = _commandFactory.Get<ClaimRestaurantRewardsCommand>();
            yield return command.ExecuteAsync(_nodePath);

            // Claiming reuses the Built result type, so callers handle it the same way as a
            // completed build.
            Dismiss(BuildResult.Built(command.netCoins, command.netResources));
        }
    }
}
