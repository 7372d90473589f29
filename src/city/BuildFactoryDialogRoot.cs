/*
 * Dialog for building a factory at a node. Configure first checks the builder count through the
 * beaver panel. It then picks one of two panels by how many resource types the factory can
 * produce, and shows either the build button or a show-me button. A factory with one option is
 * built directly with that type. One with several opens a nested selection dialog, and this dialog
 * closes only if that selection reports a build.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class BuildFactoryDialogRoot : BaseBuildDialogRoot
    {
        [Inject] protected CommandFactory _commandFactory;
        [Inject] protected CityModel _cityModel;
        [Inject] protected IResourceDescriptionConfig _resourceDescriptions;
        [Inject] protected IBuilderDescriptionsConfig _builderDescriptionsConfig;
        [Inject] protected IFactoryDescriptionConfig _factoryDescriptionsConfig;
        public Button closeButton;
        public Button buildButton;
        public Button showMeButton;
        public TextMeshProUGUI nameLabel;
        public GameObject ribbon;

        public BuildFactorySinglePanel nonSelectablePanel;
        public BuildFactorySelectablePanel selectablePanel;
        public BeaverCounterPanel beaverCounterPanel;

        private NodePath _nodePath;
        private bool _isSelectableFactory;
        private Resource.Type _typeIfNotSelectable;
        /// <summary>
        /// Set before SetupFactoryTypeVisuals runs, because both panels read it to choose finished
        /// art or construction art.
        /// </summary>
        private bool _isReadyToBuild;
        private IBuildersDependentConfig _buildersDependentConfig;

        public override void OnPostConstruct()
        {
            closeButton.AddClickListener(HandleCloseButtonClicked);
            buildButton.AddClickListener(HandleBuildButtonClicked);
            showMeButton.AddClickListener(HandleShowMeButtonClicked);
        }

        public override void Configure(NodePath nodePath)
        {
            _nodePath = nodePath;
            // Must run before SetupFactoryTypeVisuals, which passes _isReadyToBuild to the panels.
            // It also stores the builders config that the show-me button sends.
            _isReadyToBuild = DisplayAndCheckBuilders();
            SetupFactoryTypeVisuals();
            buildButton.interactable = _isReadyToBuild;
            ribbon.SetActive(_isReadyToBuild);
            buildButton.gameObject.SetActive(_isReadyToBuild);
            showMeButton.gameObject.SetActive(!_isReadyToBuild);
        }

        private bool DisplayAndCheckBuilders()
        {
            _buildersDependentConfig = _cityModel.GetBuildersDependentNodeAt(_nodePath);
            var buildersCollected = _cityModel.GetAmountOfBuildersCollectedForBuilding(_nodePath);
            var buildersNeeded = _buildersDependentConfig.GetBuilders().Count;

            var description = _builderDescriptionsConfig.GetDescriptionForType(_buildersDependentConfig.GetBuilderType());
            beaverCounterPanel.Configure(buildersCollected, buildersNeeded, description, _buildersDependentConfig);

            // Example: 4 collected of 3 needed counts as ready; 2 of 3 does not.
            return buildersCollected >= buildersNeeded;
        }

        private void SetupFactoryTypeVisuals()
        {
            var factoryConfig = _cityModel.GetCityConfig().GetFactoryNodeConfig(_nodePath);
            // More than one option means the player chooses a type; exactly one means that type is
            // built directly.
            _isSelectableFactory = factoryConfig.resourceOptions.Count > 1;
            selectablePanel.gameObject.SetActive(_isSelectableFactory);
            nonSelectablePanel.gameObject.SetActive(!_isSelectableFactory);
            if (!_isSelectableFactory)
            {
                // Kept for BuildRoutine, which configures the build command with this type.
                _typeIfNotSelectable = factoryConfig.resourceOptions[0];
                nameLabel.text = LocalizationHelpers.GetFactoryName(_typeIfNotSelectable);

                var factoryDescriptions = _factoryDescriptionsConfig.GetDescriptionForType(_typeIfNotSelectable);
                var description = _resourceDescriptions.GetDescriptionForType(_typeIfNotSelectable);
                nonSelectablePanel.Configure(_isReadyToBuild, factoryDescriptions, description);
            }
            else
            {
                nameLabel.text = L.Format(LocaKeys.CITY_choosable_factory_worksite_v2);
                selectablePanel.Configure(_isReadyToBuild);
            }
        }

        /// <summary>
        /// Reachable only when Configure found enough builders, since the build button is hidden
        /// and non-interactable otherwise.
        /// </summary>
        private void HandleBuildButtonClicked()
        {
            if (!_isSelectableFactory)
            {
                StartCoroutine(BuildRoutine());
            }
            else
            {
                StartCoroutine(SelectFactoryTypeRoutine());
            }
        }

        private void HandleShowMeButtonClicked()
        {
            Dismiss(BuildResult.ShowMeMissingBuilders(_buildersDependentConfig));
        }

        /// <summary>
        /// The nested dialog returns its own BuildResult, and only a WasBuilt result is passed on
        /// through DismissOnResume. Closing the selection without building leaves this dialog open.
        /// </summary>
        private IEnumerator SelectFactoryTypeRoutine()
        {
            var dialogCommand = _commandFactory.Get<ShowModalDialogCommand<SelectFactoryTypeDialogRoot, BuildResult>>();
            yield return dialogCommand.ExecuteAsync(dialogRoot => { dialogRoot.Configure(_nodePath); },
                dialogRoot =>
                {
                    var result = dialogRoot.userAction;
                    if (result.buildResultType == BuildResult.BuildResultType.WasBuilt)
                    {
                        DismissOnResume(result);
                    }
                });
        }

        /// <summary>
        /// Waits for the build command to finish before dismissing, so the result carries the coins
        /// and resources the command reports.
        /// </summary>
        private IEnumerator BuildRoutine()
        {
            var command = _commandFactory.Get<BuildFactoryCommand>();
            command.Configure(_typeIfNotSelectable);
            yield return command.ExecuteAsync(_nodePath);

            Dismiss(BuildResult.Built(command.netCoins, command.netResources));
        }
    }
}
