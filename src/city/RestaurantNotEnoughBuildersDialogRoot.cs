/*
 * Dialog for a building that still lacks builders. Configure reads the builder-dependent node at
 * the path, draws the building icon, and fills the counter panel with collected versus needed
 * builders and the builder type's description. Confirming dismisses with a show-me result carrying
 * that node's config, so Configure must run before the confirm button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
	public class RestaurantNotEnoughBuildersDialogRoot : BaseBuildDialogRoot
	{
		[Inject]
		protected CityModel _cityModel;

		[Inject]
		protected IBuilderDescriptionsConfig _builderDescriptionsConfig;

		public Button confirmButton;
		public Button closeButton;
		public RawImage buildingIconRaw;
		public BuildingConstructionTextureHelper buildingConstructionTextureHelper;
		public BeaverCounterPanel beaverCounterPanel;

		/// <summary>
		/// Set in Configure and handed back through the show-me result when the player confirms.
		/// </summary>
		private IBuildersDependentConfig _buildersDependentConfig;

		public override void OnPostConstruct()
		{
			closeButton.AddClickListener(HandleCloseButtonClicked);
			confirmButton.AddClickListener(ShowMe);

			//Disable icon by default.
			buildingIconRaw.color = Color.clear;
		}

		public override void Configure(NodePath nodePath)
		{
			_buildersDependentConfig = _cityModel.GetBuildersDependentNodeAt(nodePath);

			BuildingType builderType = _buildersDependentConfig.GetBuilderType();

			var buildingNodeSprite = _buildingSpriteHelper.GetSprite(nodePath, _cityModel);
			buildingConstructionTextureHelper.ApplyToRawImage(buildingIconRaw, buildingNodeSprite);

			int amountCollected = _cityModel.GetAmountOfBuildersCollectedForBuilding(nodePath);
			int amountNeeded = _cityModel.GetAmountOfBuildersNeededForBuilding(nodePath);

			var builderDescription = _builderDescriptionsConfig.GetDescriptionForType(builderType);

			beaverCounterPanel.Configure(amountCollected, amountNeeded, builderDescription, _buildersDependentConfig);
		}


		private void ShowMe()
		{
			Dismiss(BuildResult.ShowMeMissingBuilders(_buildersDependentConfig));
		}
	}
}
