/*
 * Dialog for clearing a roadblock that needs builders. Configure fills in the name, the
 * construction-style image and the beaver panel from the model. It then toggles a set of
 * ready-to-build objects and swaps the build and show-me buttons depending on whether enough
 * builders are collected. Building runs the roadblock command; show-me dismisses with the builders
 * config.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class BuildRoadblockDialogRoot : BaseBuildDialogRoot
    {
        [Inject] protected CommandFactory _commandFactory;
        [Inject] protected CityModel _cityModel;
        [Inject] protected IBuilderDescriptionsConfig _builderDescriptionsConfig;
        public Button closeButton;
        public TextMeshProUGUI nameLabel;
        public RawImage monumentIconRaw;
        public TextMeshProUGUI counterLabel;
        public TextMeshProUGUI buildersLocationLabel;
        public Button buildButton;
        public Button showMeButton;
        public BuildingConstructionTextureHelper buildingConstructionTextureHelper;
        /// <summary>
        /// Every object in this list follows the ready state, so scene objects that should only
        /// appear when buildable belong here.
        /// </summary>
        public List<GameObject> readyToBuildObjects;
        public BeaverCounterPanel beaverCounterPanel;

        private NodePath _nodePath;
        private IBuildersDependentConfig _buildersDependentConfig;

        public override void OnPostConstruct()
        {
            closeButton.AddClickListener(HandleCloseButtonClicked);
            buildButton.AddClickListener(HandleBuildButtonClicked);
            showMeButton.AddClickListener(HandleShowMeButtonClicked);

            monumentIconRaw.color = Color.clear;
        }

        public override void Configure(NodePath nodePath)
        {
            // Read first because its builder type selects the beaver description; it is also the
            // config sent with the show-me result.
            _buildersDependentConfig = _cityModel.GetBuilderDependentConfig(nodePath);
            var buildingType = _buildersDependentConfig.GetBuilderType();

            _nodePath = nodePath;

            var roadblockConfig = _cityModel.GetCityConfig().GetRoadblockNodeConfig(_nodePath);
            var buildersCollected = _cityModel.GetAmountOfBuildersCollectedForBuilding(nodePath);
            // The needed count comes from the model here, whereas the factory dialog counts the
            // config's builder list.
            var buildersNeeded = _cityModel.GetAmountOfBuildersNeededForBuilding(nodePath);

            nameLabel.text = LocalizationHelpers.GetNonFactoryBuildingName(_cityModel, nodePath);


            // A separate counter on the dialog itself; the beaver panel fills in its own counter
            // label too.
            counterLabel.text = L.Format(LocaKeys.GENERAL_x_of_y_label, buildersCollected, buildersNeeded);

            var spriteToSet = _buildingSpriteHelper.GetSprite(_nodePath, _cityModel);

            buildingConstructionTextureHelper.ApplyToRawImage(monumentIconRaw, spriteToSet);

            var description = _builderDescriptionsConfig.GetDescriptionForType(buildingType);
            // The roadblock node config is passed as the builders config, so the location text is
            // built from its builder list.
            beaverCounterPanel.Configure(buildersCollected, buildersNeeded, description, roadblockConfig);

            // Example: 2 of 3 builders hides the build button and the ready objects and shows
            // show-me; 3 of 3 does the reverse.
            var enoughBuilders = buildersCollected >= buildersNeeded;
            foreach (var readyToBuildObject in readyToBuildObjects)
            {
                readyToBuildObject.SetActive(enoughBuilders);
            }

            buildButton.gameObject.SetActive(enoughBuilders);
            showMeButton.gameObject.SetActive(!enoughBuilders);
        }

        private void HandleBuildButtonClicked()
        {
            StartCoroutine(BuildRoutine());
        }

        private void HandleShowMeButtonClicked()
        {
            Dismiss(BuildResult.ShowMeMissingBuilders(_buildersDependentConfig));
        }

        private IEnumerator BuildRoutine()
        {
            var command = _commandFactory.Get<BuildRoadblockCommand>();
            yield return command.ExecuteAsync(_nodePath);

            Dismiss(BuildResult.Built(command.netCoins, command.netResources));
        }
    }
}
