/*
 * Turns an editor-placed node marked by BuildingNodeSetupBehaviour into a working building button.
 * Build activates the node's GameObject, adds the button subclass chosen by building type plus a
 * Collider2DButton tied to the building renderer, and passes setup data to the button together
 * with the prefabs, configs and date-time service held since construction. It then destroys the
 * gizmo objects and the setup component, so that only the built button remains.
 */
using UnityEngine;
using fenlevio.application;

namespace fenlevio.city {
public class BuildingNodeButtonBuilder
{
	/// <summary>
	/// Inputs for one Build call: the building type, node path, source setup component and label
	/// prefab.
	/// </summary>
	public struct Data {
		public BuildingType type;
		public NodePath path;
		public BuildingNodeSetupBehaviour setupBehaviour;
		public BuildingInfoLabel buildingInfoLabelPrefab;
	}

	readonly CityMapElementPrefabs 				_prefabs;
	readonly fenlevio.application.ResourceDescriptionConfig 		_resourceDescriptionConfig;
	readonly fenlevio.application.FactoryDescriptionConfig 		_factoryDescriptionConfig;
	readonly fenlevio.application.IDateTimeService _dateTimeService;
	public BuildingNodeButtonBuilder(CityMapElementPrefabs             prefabs,
									 fenlevio.application.ResourceDescriptionConfig resourceDescriptionConfig,
									 fenlevio.application.FactoryDescriptionConfig factoryDescriptionConfig, 
									 fenlevio.application.IDateTimeService dateTimeService)
	{
		_prefabs = prefabs;
		_resourceDescriptionConfig = resourceDescriptionConfig;
		_factoryDescriptionConfig = factoryDescriptionConfig;
		_dateTimeService = dateTimeService;
	}

	public BaseBuildingNodeButton Build(Data data)
	{
		var buttonGO = data.setupBehaviour.gameObject;
		buttonGO.SetActive(true);

		var button = AddBuildingComponentForType(buttonGO, data.type);
		var collider2DButton = AddCollider2DButton(buttonGO, data.setupBehaviour.buildingRenderer);

		// Values are read from the setup component before Cleanup queues that component for
		// destruction.
		button.Setup(new BaseBuildingNodeButton.SetupData {
			buildingRenderer = data.setupBehaviour.buildingRenderer,
			button = collider2DButton,
			path = data.path,
			type = data.type,
			usedBuildingSprite = data.setupBehaviour.usedBuildingSprite,
			buildingInfoLabelPrefab = data.buildingInfoLabelPrefab
		}, _prefabs, _resourceDescriptionConfig, _factoryDescriptionConfig, _dateTimeService);

		Cleanup(data.setupBehaviour);

		return button;
	}

	static BaseBuildingNodeButton AddBuildingComponentForType(GameObject gameObject, BuildingType buildingType)
	{
		BaseBuildingNodeButton button = null;
		// Each known type maps to one button subclass; any other value throws, so a new
		// BuildingType member needs a case here.
		switch(buildingType) {
			case BuildingType.Monument:
			button = gameObject.AddComponent<MonumentNodeButton>();
			break;

			case BuildingType.Restaurant:
			button = gameObject.AddComponent<RestaurantNodeButton>();
			break;

			case BuildingType.Trader:
			button = gameObject.AddComponent<TraderNodeButton>();
			break;

			case BuildingType.Roadblock:
			button = gameObject.AddComponent<RoadblockNodeButton>();
			break;

			case BuildingType.Factory:
			button = gameObject.AddComponent<FactoryNodeButton>();
			break;

			default:
			throw new UnityException("Unknown buidling type: " + buildingType);
		}

		return button;
	}

	public static Collider2DButton AddCollider2DButton(GameObject buttonGameObject, SpriteRenderer renderer)
	{
		var button = buttonGameObject.AddComponent<Collider2DButton>();
		// The renderer's current sprite becomes the button's normal sprite, so the renderer must
		// already be showing it.
		button.targetGraphic = renderer;
		button.normalSprite  = renderer.sprite;
		return button;
	}

	static void Cleanup(BuildingNodeSetupBehaviour setupBehaviour)
	{
		// Gizmo GameObjects are destroyed outright, while only the setup component is removed from
		// the node, which keeps the node object alive.
		foreach(var gizmo in setupBehaviour.gizmos) {
			Object.Destroy(gizmo.gameObject);
		}
		Object.Destroy(setupBehaviour);
	}
}
}
